/*
 * Each UpdateMe call fills a UI image by the deer's speed over maxSpeed; speed 5 with maxSpeed 10
 * fills half.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoboSpeedMeter : UpdateFromEx
{
    [SerializeField] private Image speedMeter;
    [SerializeField] private float maxSpeed;

    public override void UpdateMe()
    {

        speedMeter.fillAmount = SingletonMonoBehaviour<DeeeerManager>
            .Instance.SpeedEffectScript.DeerSpeed().magnitude / maxSpeed;
    }
}
