/*
 * On each update, spins the left tire by the sum of the Vertical and Horizontal axes and the right
 * tire by their difference, scaled by tire_speed and frame time. The body leans with forward
 * input: full forward turns its Y angle from 90 to 70.
 */
using UnityEngine;

public class SegwayRide : UpdateFromEx
{
    [SerializeField]
    private float tire_speed = 1000f;

    [SerializeField]
    private GameObject tire_r = default;
    [SerializeField]
    private GameObject tire_l = default;

    [SerializeField]
    private GameObject segwayBody = default;



    public override void UpdateMe()
    {
        var val_y = Input.GetAxis("Vertical");
        var val_x = Input.GetAxis("Horizontal");



        tire_l.transform.Rotate(new Vector3(0f, (val_y + val_x) * Time.deltaTime * tire_speed, 0f));
        tire_r.transform.Rotate(new Vector3(0f, (val_y - val_x) * Time.deltaTime * tire_speed, 0f));


        segwayBody.transform.localEulerAngles = new Vector3(-180f, 90f - 20* val_y, 90);
    }
}
