// Stand-in for the TextMesh Pro asset (TMPro): text components that hold their text.
namespace TMPro
{
    public partial class TMP_Text : UnityEngine.UI.Graphic
    {
        public virtual string text { get; set; }
    }

    public partial class TextMeshProUGUI : TMP_Text { }

    public partial class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text { get; set; }
    }
}
