// Stand-in for the UniTask asset (Cysharp): the scripts import the namespace but use none of its types.
namespace Cysharp.Threading.Tasks
{
    // Only imported by the scripts; a namespace exists for them only while it holds a type.
    internal static class NamespaceMarker { }
}
