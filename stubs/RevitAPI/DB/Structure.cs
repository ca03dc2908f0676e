// Stand-in for Revit's discipline namespaces (Autodesk.Revit.DB.Structure and .Architecture).
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { Column }
}

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>Revit's architecture namespace, which the add-in imports; it uses none of its members.</summary>
    public class Room : Element { }
}
