// Stand-in for Revit's structural enums (Autodesk.Revit.DB.Structure).
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { Column }
}
