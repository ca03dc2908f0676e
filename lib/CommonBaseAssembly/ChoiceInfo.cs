using CommonBase;

namespace CommonBaseAssembly
{
    /// <summary>A bar diameter (mm) offered for choosing.</summary>
    public class ChoiceDiaInfo : NotifyData
    {
        private bool ifChoice;

        public ChoiceDiaInfo(int dia) { TheDia = dia; }

        public int TheDia { get; }
        public bool IfChoice { get => ifChoice; set => Set(ref ifChoice, value); }
    }

    /// <summary>A bar spacing (mm) offered for choosing.</summary>
    public class ChoiceDistInfo : NotifyData
    {
        private bool ifChoice;

        public ChoiceDistInfo(int dist) { TheDist = dist; }

        public int TheDist { get; }
        public bool IfChoice { get => ifChoice; set => Set(ref ifChoice, value); }
    }

    /// <summary>A model level offered for choosing: its row name, level (mm) and label, and its
    /// bottom-strengthening flag.</summary>
    public class ChoiceFloorInfo : NotifyData
    {
        private bool ifChoice, ifBottStren;

        public bool IfChoice { get => ifChoice; set => Set(ref ifChoice, value); }
        public string FloorIndex { get; set; }
        public double FloorLevel { get; set; }
        public string FloorLevelStr { get; set; }
        public bool IfBottStren { get => ifBottStren; set => Set(ref ifBottStren, value); }
    }
}
