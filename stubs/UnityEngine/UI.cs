// Stand-in for part of the Unity engine: UnityEngine.UI (Graphic, Image, Text, Selectable, Button,
// Slider, Toggle, Navigation). Nothing is drawn or laid out; the widgets keep their values.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract partial class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;
        private Material m_Material;

        public Color color { get; set; } = Color.white;

        // With no material of its own, a graphic shows the one default UI material all graphics share.
        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (s_DefaultMaterial == null) s_DefaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                return s_DefaultMaterial;
            }
            set => m_Material = value;
        }

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public partial struct Navigation
    {
        public enum Mode { None = 0, Automatic = 3 }

        public Mode mode { get; set; }
    }

    public partial class Selectable : UIBehaviour
    {
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };

        // Nothing reads the selection.
        public virtual void Select() { }
    }

    public partial class Button : Selectable
    {
        public partial class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public partial class Slider : Selectable
    {
        private float m_Value;

        public float minValue { get; }
        public float maxValue { get; } = 1f;

        // Clamped to minValue..maxValue.
        public virtual float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public partial class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}
