/*
 * Moves a map marker to show where the deer is: the deer's world X/Z position is mapped linearly
 * onto canvas coordinates using two world reference points and two matching canvas points. The
 * marker is also turned against the camera's yaw. Start caches the reference points, so UpdateMe
 * relies on it having run first.
 */
using UnityEngine;

public class DeerMapPosition : UpdateFromEx
{
    private Transform target;
    private RectTransform rectTransform;

    [SerializeField]
    private Transform world00;
    [SerializeField]
    private Transform world11;

    [SerializeField]
    private RectTransform canvas00;
    [SerializeField]
    private RectTransform canvas11;

    private Vector2 w00, w11, c00, c11, wLength, cLength;


    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();

        w00     = new Vector2(world00.position.x, world00.position.z);
        w11     = new Vector2(world11.position.x, world11.position.z);
        c00     = canvas00.anchoredPosition;
        c11     = canvas11.anchoredPosition;

        // The mapping works per axis. Example: world corners (0,0) and (100,200) with canvas
        // corners (-50,-50) and (50,50) send p=(50,100) to (0.5,0.5)*(100,100)+(-50,-50) = (0,0).
        // The two world corners must differ in both x and z, or the division in UpdateMe has a
        // zero divisor.
        wLength = w11 - w00;
        cLength = c11 - c00;
    }

    public override void UpdateMe()
    {
        var p = new Vector2(DeeeerManager.DPosition.x, DeeeerManager.DPosition.z);

        var v = (p - w00) / wLength * cLength + c00;

        if (rectTransform)
        {
            rectTransform.anchoredPosition = v;

            // The negated main-camera yaw is passed to SetEulerAngleZ, so the marker turns
            // opposite to the way the camera faces.
            rectTransform.SetEulerAngleZ(-Camera.main.transform.eulerAngles.y);
        }
    }
}
