/*
 * Moves the camera target between preset parent transforms for the normal, ragdoll, ride and human
 * views, tweening it onto the new parent over one second. Each switch also tweens the virtual
 * camera's field of view to that view's preset and moves the pivot back to the configured
 * distance. Start selects the normal view.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class CamTargetController : UpdateFromEx
{
    [SerializeField]
    private Transform camTarget;
    [SerializeField]
    private Transform camPivot;

    [FoldoutGroup("カメラ")]
    [SerializeField]
    public Cinemachine.CinemachineVirtualCamera VCam;

    [SerializeField]
    [FoldoutGroup("カメラターゲット")]
    private Transform inNormalCamTargetParent;
    [FoldoutGroup("カメラターゲット")]
    [SerializeField]
    private Transform inPuppetCamTargetParent;
    [FoldoutGroup("カメラターゲット")]
    [SerializeField]
    private Transform inRideCamTargetParent;
    [SerializeField]
    [FoldoutGroup("カメラターゲット")]
    private Transform inHumanCamTargetParent;
    [SerializeField]
    [FoldoutGroup("FOV")]
    private float FOVChangeSpeed;
    [FoldoutGroup("FOV")]
    [SerializeField]
    private float FOV_Normal;
    [SerializeField]
    [FoldoutGroup("FOV")]
    private float FOV_Ragdoll;
    [SerializeField]
    [FoldoutGroup("FOV")]
    private float FOV_Ride;
    [SerializeField]
    [FoldoutGroup("FOV")]
    private float FOV_Human;

    [SerializeField]
    private float distance = 1f;

    private void Start()
    {
        ChangeCamPosi_Normal();
    }

    public void ChangeCamPosi_Normal()
    {
        CamTargetParentChange(inNormalCamTargetParent);
        FOVChange(FOV_Normal);
    }

    public void ChangeCamPosi_Ragdoll()
    {
        CamTargetParentChange(inPuppetCamTargetParent);
        FOVChange(FOV_Ragdoll);
    }

    public void ChangeCamPosi_Ride()
    {
        // Ride repeats the steps of CamTargetParentChange inline rather than calling it.
        camTarget.parent = inRideCamTargetParent;
        camTarget.DOLocalMove(Vector3.zero, 1f);
        FOVChange(FOV_Ride);
    }

    public void ChangeCamPosi_Human()
    {
        CamTargetParentChange(inHumanCamTargetParent);
        FOVChange(FOV_Human);
    }

    public void ChangeCamZ(float camZ)
    {
        // The value is negated so that a positive distance places the pivot behind its parent; for
        // example, a distance of 1 tweens the pivot's local Z to -1 over one second.
        camPivot.DOLocalMoveZ(-camZ, 1f);
    }

    public void CamTargetParentChange(Transform targetParent)
    {
        camTarget.parent = targetParent;
        // Setting parent keeps the world position, so this tween slides the target from where it
        // was onto the new parent's origin instead of snapping it there.
        camTarget.DOLocalMove(Vector3.zero, 1f);
    }

    /// <summary>
    /// カメラのFOVを変える
    /// </summary>
    public void FOVChange(float fov, float camZ)
    {
        ChangeCamZ(camZ);
        // Tweens the lens from its current FOV to the target over FOVChangeSpeed seconds, running
        // alongside the pivot tween started just above.
        DOTween.To(() => this.VCam.m_Lens.FieldOfView, value => VCam.m_Lens.FieldOfView = value, fov, FOVChangeSpeed);
    }

    public void FOVChange(float fov)
    {
        // Uses the serialized distance, 1 by default, so every preset view returns the pivot to
        // the same depth.
        FOVChange(fov, distance);
    }
}
