// Stand-in for the Reorderable List asset (Malee): the scripts only import its namespace, which needs one type to exist.
namespace Malee
{
    internal static class NamespaceMarker { }
}
