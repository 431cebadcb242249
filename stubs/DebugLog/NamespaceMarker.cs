// Stand-in for a debug-log asset (DebugLog): the scripts only import its namespace, which needs one type to exist.
namespace DebugLog
{
    internal static class NamespaceMarker { }
}
