// Stand-in for the Lean GUI asset (Lean.Gui): the scripts only import its namespace, which needs one type to exist.
namespace Lean.Gui
{
    internal static class NamespaceMarker { }
}
