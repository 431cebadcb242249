/*
 * Jitters the camera's local position for a short time and otherwise eases it back toward a rest
 * point pulled back along the forward axis by a scroll-adjusted distance. Shake only arms a
 * countdown, and UpdateMe does the work each frame: first the shake or the return, then the scroll
 * wheel. The distance starts from the saved settings, and a UI button is shown while the distance
 * changes and hidden once it has held still for about a second.
 */
using UnityEngine;

public class CameraShake : UpdateFromEx {
    [SerializeField]
    float duration = 0.3f;
    [SerializeField]
    float magnitude = 0.3f;
    [SerializeField]
    float returnSpeed;
    Vector3 originalPos;
    float remainShakeTime;
    [SerializeField]
    public float cameraDistance;
    float remainUITime;
    float lastCameraDistance;
    float UITime = 1;
    // Start is called before the first frame update
    void Start() {
        // The rest point is captured once here, so the return target is always this start position
        // offset by the current distance.
        originalPos = transform.localPosition;
        remainUITime = UITime;
        cameraDistance = SettingsManager.DSettings.CameraDistance;
    }

    public void Shake() {
        // Taking the max means a new shake never shortens a running one; with duration 0.3 and 0.1
        // left, the timer becomes 0.3.
        remainShakeTime = Mathf.Max(duration, remainShakeTime);
    }
    public override void UpdateMe() {
        ShakeUpdate();
        CameraDistanceUpdate();
    }
    void ShakeUpdate() {
        if (remainShakeTime > 0) {
            remainShakeTime -= Time.deltaTime;
            Vector3 pos = transform.localPosition;
            // Offsets are added to the current position each frame rather than to the rest point,
            // so the return branch is what brings the camera back.
            float x = pos.x + UnityEngine.Random.Range(-1f, 1f) * magnitude;
            float y = pos.y + UnityEngine.Random.Range(-1f, 1f) * magnitude;
            float z = pos.z + UnityEngine.Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = new Vector3(x, y, z);
        } else {
            // A Lerp factor of returnSpeed times deltaTime closes a fraction of the gap each
            // frame; a returnSpeed of zero leaves the camera where the shake stopped.
            transform.localPosition = Vector3.Lerp(transform.localPosition, originalPos - Vector3.forward * cameraDistance, returnSpeed * Time.deltaTime);
        }
    }

    void CameraDistanceUpdate() {
        if (TimeScaleManager.TimeScale == 0) {
            return;
        }
        cameraDistance += Input.GetAxis("Mouse ScrollWheel");
        // For example, a distance of 4.8 plus a scroll of 0.5 gives 5.3, which is clamped to 5.
        cameraDistance = Mathf.Clamp(cameraDistance, -2.5f, 5f);
        if (cameraDistance != lastCameraDistance) {
            lastCameraDistance = cameraDistance;
            remainUITime = UITime;
            UIManager.Instance.CamDistanceButton.SetActive(true);
        } else {
            remainUITime -= Time.deltaTime;
            if (remainUITime < 0) {
                // Resetting the timer to 100 keeps it from going below zero again soon, so the
                // button is hidden once rather than every frame.
                remainUITime = 100;
                UIManager.Instance.CamDistanceButton.SetActive(false);
            }

        }
    }
}
