using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CommonBase;

namespace UserFamilyAssembly
{
    /// <summary>
    /// The user's own families standing for the company's standard ones: which family takes a
    /// standard family's place and which of its parameters takes a standard parameter's. Kept
    /// beside the saved model (UserFamilySettings); a name with no entry stands for itself.
    /// </summary>
    public class UserFamilyManager
    {
        private readonly List<UserFamilyEntry> families;

        public UserFamilyManager(Document doc)
        {
            var settings = new UserFamilySettings();
            families = settings.GetRevitModelPath(doc, null) && settings.LoadData() ? settings.Families : new List<UserFamilyEntry>();
        }

        /// <summary>The user's family in place of the standard family <paramref name="commonFamilyName"/>.</summary>
        public string GetUserFamilyName(string commonFamilyName)
        {
            string user = families.FirstOrDefault(f => f.CommonName == commonFamilyName)?.UserName;
            return string.IsNullOrEmpty(user) ? commonFamilyName : user;
        }

        /// <summary>The parameter of the family <paramref name="familyName"/> (the user's or the
        /// standard name) in place of the standard parameter <paramref name="commonParamName"/>.</summary>
        public string GetUserParamName(string familyName, string commonParamName)
        {
            string user = families.FirstOrDefault(f => f.UserName == familyName || f.CommonName == familyName)?
                .Params.FirstOrDefault(p => p.CommonName == commonParamName)?.UserName;
            return string.IsNullOrEmpty(user) ? commonParamName : user;
        }
    }

    /// <summary>The user-family table of a model (MODEL.UserFamilySettings.xml).</summary>
    public class UserFamilySettings : ModelSettings
    {
        public List<UserFamilyEntry> Families { get; set; } = new List<UserFamilyEntry>();
    }

    /// <summary>A standard family, the user's family in its place and their parameters.</summary>
    public class UserFamilyEntry
    {
        public string CommonName { get; set; }
        public string UserName { get; set; }
        public List<UserParamEntry> Params { get; set; } = new List<UserParamEntry>();
    }

    /// <summary>A standard parameter and the user family's parameter in its place.</summary>
    public class UserParamEntry
    {
        public string CommonName { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>Gives the user-family table of a document.</summary>
    public static class CommonFamilyBean
    {
        public static UserFamilyManager Instance(Document doc)
        {
            return new UserFamilyManager(doc);
        }
    }
}
