/*
 * Drives an Obi rope between two colliders. Start disables the object when Obi is turned off in
 * the settings; otherwise it caches the rope components, sets the starting length and hides the
 * mesh. While the rope is shown, UpdateMe applies the length set through ChangeLength to the rope
 * cursor on every update. Hiding shrinks the rope to zero and stops those updates.
 */
using Sirenix.Utilities;


using UnityEngine;
using UnityEngine.XR.WSA;

using Obi;


public class DeerHook : UpdateFromEx
{
    [SerializeField]
    private ObiCollider hookFrom;
    [SerializeField]
    private ObiCollider hookTo;

    [SerializeField]
    private float hLength;

    [SerializeField]
    private float distretchingScales;

    public Material material;

    private ObiRope rope;
    private ObiCatmullRomCurve curve;
    private ObiSolver solver;
    private ObiRopeCursor cursor;

    private bool attached = false;

    [SerializeField]
    bool IsNewRope = false;
    bool IsActive = false;

    // Start is called before the first frame update
    void Start()
    {
        // Returns before RopeSetup runs, which leaves rope, curve, solver and cursor unset.
        if (!ScriptableObjectManager.DEEEERSetting.IsObiOn)
        {
            gameObject.SetActive(false);
            return;
        }
        RopeSetup();
    }

    private void RopeSetup()
    {
        rope = GetComponent<ObiRope>();
        curve = GetComponent<ObiCatmullRomCurve>();
        solver = GetComponent<ObiSolver>();

        cursor = rope.gameObject.GetComponent<ObiRopeCursor>();
        // Sets the starting length, which MeshHide just below then reduces to zero.
        cursor.ChangeLength(hLength);
        MeshHide();
    }

    public override void UpdateMe()
    {
        if (IsActive)
        {
            cursor.ChangeLength(hLength);
        }
    }

    /// <summary>
    /// Only stores the length; it reaches the rope on the next update while the rope is active.
    /// </summary>
    public void ChangeLength(float l)
    {
        hLength = l;
    }

    public void MeshShow()
    {
        IsActive = true;
        rope.GetComponent<MeshRenderer>().enabled = true;
    }

    public void MeshHide()
    {
        IsActive = false;
        cursor.ChangeLength(0f);
        rope.GetComponent<MeshRenderer>().enabled = false;
    }
}
