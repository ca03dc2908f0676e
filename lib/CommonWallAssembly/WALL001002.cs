using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using CommonBase;

namespace CommonWallAssembly
{
    /// <summary>The floors to draw (T2001): one row per drawing.</summary>
    public class WALL001002 : ModelSettings
    {
        public ObservableCollection<WallPlotFloorInfo> PlotFloorList { get; set; } = new ObservableCollection<WallPlotFloorInfo>();
    }

    /// <summary>
    /// One drawing: its number, whether to draw it, its level range as text and name, the
    /// calculation models it takes (ids, paths, and as text), the model levels in metres with
    /// their bottom-strengthening flags, and the picked constrained-edge-member (YBZ) points.
    /// </summary>
    public class WallPlotFloorInfo : NotifyData
    {
        private int index;
        private bool drawFloor, ybzFloor;
        private string plotFloorLevel, plotName, modelIds;

        public int Index { get => index; set => Set(ref index, value); }
        public bool ISDRAWFLOOR { get => drawFloor; set => Set(ref drawFloor, value); }
        public string PlotFloorLevel { get => plotFloorLevel; set => Set(ref plotFloorLevel, value); }
        public string PlotName { get => plotName; set => Set(ref plotName, value); }
        public string ModelIds { get => modelIds; set => Set(ref modelIds, value); }
        public bool YBZFloor { get => ybzFloor; set => Set(ref ybzFloor, value); }

        public List<int> ModeIdList { get; set; } = new List<int>();
        public List<string> ModePathList { get; set; } = new List<string>();
        public List<double> LevelList { get; set; } = new List<double>();
        public List<bool> IfBottStrenList { get; set; } = new List<bool>();

        [XmlIgnore]
        public List<XYZ> YBZPtList { get; set; } = new List<XYZ>();

        /// <summary>The YBZ points as the file keeps them, "x,y,z" in feet.</summary>
        [XmlArray("YBZPtList")]
        public string[] YBZPoints
        {
            get => YBZPtList.Select(p => string.Join(",", new[] { p.X, p.Y, p.Z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)))).ToArray();
            set => YBZPtList = value.Select(s => s.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .Select(v => new XYZ(v[0], v[1], v[2])).ToList();
        }
    }
}
