namespace UserFamilyAssembly
{
    /// <summary>The kinds of view that have a view template of the company's.</summary>
    public enum EnumViewTempleteType
    {
        PlaneView,
        AssemblingView,
        /// <summary>The structural plans the edge-member division lays out.</summary>
        STR_PLAN
    }

    /// <summary>The names of the company's view templates, one per kind of view.</summary>
    public class ViewTempleteBean
    {
        private static readonly ViewTempleteBean instance = new ViewTempleteBean();

        public static ViewTempleteBean Instance()
        {
            return instance;
        }

        /// <summary>The name of the template view for that kind of view: the kind's own name, as the
        /// template file would define it.</summary>
        public string ViewTempleteName(EnumViewTempleteType type)
        {
            return type.ToString();
        }
    }
}
