// Stand-in for the Odin Inspector asset (Sirenix): inspector attributes that do nothing, and the
// serialized base classes, here plain MonoBehaviour / ScriptableObject.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public partial class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group, bool centerLabel = false) { }
    }

    public partial class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name) { }
    }

    public partial class DictionaryDrawerSettings : Attribute
    {
        public string KeyLabel;
        public string ValueLabel;
    }

    public partial class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName, float order = 0) { }
    }

    public partial class HorizontalGroupAttribute : Attribute
    {
        public HorizontalGroupAttribute(string group) { }
    }

    public partial class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text) { }
    }

    public partial class ReadOnlyAttribute : Attribute { }

    public partial class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, object optionalValue) { }
    }

    public partial class SerializedMonoBehaviour : MonoBehaviour { }

    public partial class SerializedScriptableObject : ScriptableObject { }
}

namespace Sirenix.Serialization
{
    // Only imported by the scripts; a namespace exists for them only while it holds a type.
    internal static class NamespaceMarker { }
}

namespace Sirenix.Utilities
{
    // Only imported by the scripts; a namespace exists for them only while it holds a type.
    internal static class NamespaceMarker { }
}
