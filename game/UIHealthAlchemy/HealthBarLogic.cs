/*
 * Abstract base exposing a float Value that health bar implementations can override.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIHealthAlchemy
{
    public abstract class HealthBarLogic : MonoBehaviour
    {
        public virtual float Value
        {
            get; set;
        }
    }
}
