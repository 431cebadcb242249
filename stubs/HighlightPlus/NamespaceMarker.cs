// Stand-in for the Highlight Plus asset (HighlightPlus): the scripts only import its namespace, which needs one type to exist.
namespace HighlightPlus
{
    internal static class NamespaceMarker { }
}
