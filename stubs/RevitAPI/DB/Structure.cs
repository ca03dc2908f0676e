// Stand-in for Revit's discipline namespaces (Autodesk.Revit.DB.Structure, .Architecture, .Mechanical)
// and its extensible storage namespace, which the add-in imports.
namespace Autodesk.Revit.DB.Structure
{
    /// <summary>What a family instance is structurally (Revit's values).</summary>
    public enum StructuralType { NonStructural = 0, Beam = 1, Brace = 2, Column = 3, Footing = 4, UnknownFraming = 5 }

    /// <summary>What a wall carries (Revit's values).</summary>
    public enum StructuralWallUsage { NonBearing = 0, Bearing = 1, Shear = 2, Combined = 3 }
}

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>Revit's architecture namespace, which the add-in imports; it uses none of its members.</summary>
    public class Room : Element { }
}

namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>Revit's mechanical namespace, which the add-in imports; it uses none of its members.</summary>
    public class Space : Element { }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>Revit's extensible storage namespace, which the add-in imports; it uses none of its members.</summary>
    public class DataStorage : Element { }
}
