// Stand-in for the Highroad Engine asset (MoreMountains.HighroadEngine): a vehicle controller driven by the
// stick the InputManager hands it; it turns with the stick's x and drives forward with its y.
using UnityEngine;

namespace MoreMountains.HighroadEngine
{
    public class BaseController : MonoBehaviour
    {
        [SerializeField] protected float steeringSpeed = 90f;
        internal Vector2 stick;
        private float currentSpeed;

        public virtual float Speed
        {
            get { return Mathf.Abs(currentSpeed); }
        }

        protected virtual float TopSpeed
        {
            get { return 10f; }
        }

        // Makes this vehicle the one the InputManager steers.
        public virtual void EnableControls(int controllerId)
        {
            stick = Vector2.zero;
            InputManager.Instance.controller = this;
        }

        protected virtual void Update()
        {
            currentSpeed = stick.y * TopSpeed;
            transform.Rotate(0f, stick.x * steeringSpeed * Time.deltaTime, 0f);
            transform.position += transform.forward * (currentSpeed * Time.deltaTime);
        }
    }

    public class SolidController : BaseController
    {
        public float FullThrottleVelocity = 20f;

        protected override float TopSpeed
        {
            get { return FullThrottleVelocity; }
        }
    }

    public class InputManager : MonoBehaviour
    {
        private static InputManager instance;
        internal BaseController controller;

        public static InputManager Instance => Object.FindOrCreate(ref instance, "InputManager");

        // Hands the stick to the controlled vehicle.
        public void Update_Handle(Vector2 stick)
        {
            if (controller)
            {
                controller.stick = stick;
            }
        }
    }
}
