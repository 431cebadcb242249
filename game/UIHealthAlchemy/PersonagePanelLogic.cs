using UnityEngine;

namespace UIHealthAlchemy
{
    /// <summary>
    /// Character panel of the demo: Health, Mana and Experience each drive one bar (0 to 1).
    /// </summary>
    public class PersonagePanelLogic : MonoBehaviour
    {
        [SerializeField]
        private HealthBarLogic healthBar;
        [SerializeField]
        private HealthBarLogic manaBar;
        [SerializeField]
        private HealthBarLogic experienceBar;

        public float Health
        {
            get { return healthBar.Value; }
            set { healthBar.Value = value; }
        }

        public float Mana
        {
            get { return manaBar.Value; }
            set { manaBar.Value = value; }
        }

        public float Experience
        {
            get { return experienceBar.Value; }
            set { experienceBar.Value = value; }
        }
    }
}
