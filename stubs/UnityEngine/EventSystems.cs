// Stand-in for part of the Unity engine: UnityEngine.EventSystems. No input is routed; the host calls
// the pointer handlers itself.
namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour { }

    public partial class EventSystem : UIBehaviour { }

    public abstract partial class BaseInputModule : UIBehaviour { }

    public abstract partial class PointerInputModule : BaseInputModule { }

    public partial class StandaloneInputModule : PointerInputModule
    {
        public bool forceModuleActive { get; set; }
    }

    public partial interface IEventSystemHandler { }

    public partial interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public partial interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public abstract partial class AbstractEventData { }

    public partial class BaseEventData : AbstractEventData { }

    public partial class PointerEventData : BaseEventData { }
}
