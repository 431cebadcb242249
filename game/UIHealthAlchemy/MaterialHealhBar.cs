/*
 * Drives a health bar shader through a per-object copy of the Image's material, in edit mode as
 * well. Update pushes the inspector slider into Value, whose setter clamps it to 0–1, maps it into
 * the Min–Max range and writes it to the material's _Value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIHealthAlchemy
{
    [ExecuteInEditMode]
    public class MaterialHealhBar : HealthBarLogic
    {
        [SerializeField]
        protected Image img;
        protected Material mat;

        protected float _Value;
        
        [Range(0, 1)]
        [SerializeField]
        protected float value;
        [SerializeField]
        protected float Min, Max = 1.0f;
        public override float Value
        {
            get
            {
                return _Value;
            }

            set
            {
                // Recreates the copy when the material is missing, or when its name is no longer
                // currHealth because it was replaced.
                if (mat == null || mat.name != "currHealth") { InitMat(); }
                if (_Value != value)
                {
                    _Value = value;
                    if (_Value > 1) { _Value = 1; }
                    if (_Value < 0) { _Value = 0; }
                    // Example: with Min 0.2, Max 1 and a value of 0.5, this writes 0.5*0.8+0.2 =
                    // 0.6.
                    mat.SetFloat("_Value", _Value * (Max - Min) + Min);
                    this.value = _Value;
                }
            }
        }

        void InitMat()
        {
            Debug.Log("InitMat");

            if (mat)
            {
                if (Application.isPlaying)
                {
                    // Destroy cannot be used outside play mode, so edit mode uses DestroyImmediate
                    // instead.
                    Destroy(mat);
                }
                else
                {
                    DestroyImmediate(mat);
                }
            }
            mat = Instantiate(img.material);
            mat.name = "currHealth";
            img.material = mat;
        }

        void Awake()
        {
            InitMat();
        }

        void Update()
        {
            Value = value;
        }
    }
}
