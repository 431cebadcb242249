/*
 * Casts every RaycastDraw ray on each update and keeps the first hit it accepts as the antler
 * target. HeadController reads that target through StickPosition, StickNormal, StickObj and
 * IsStickable. A hit is rejected if its tag is listed in IgnoreTagList or its layer is Ground.
 * While a hit is held, the on-screen target mark eases toward it. Without a hit, the mark eases
 * back to its local origin, shows the normal sprite, and the stored point and object are cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class RayController : UpdateFromEx
{
    [System.Serializable]
    public class Marks
    {
        public Sprite Mark_Normal;
        public Sprite Mark_CanStuck;
        public Sprite Mark_CanGrab;

        /// <summary>
        /// The sprite is assigned only when it differs from the current one.
        /// </summary>
        public void MarkChange(UnityEngine.UI.Image image, Sprite sprite)
        {
            if (image.sprite != sprite)
            {
                image.sprite = sprite;
            }
        }
    }



    [SerializeField]
    private float TargetBackSpeed = 10f;

    [SerializeField]
    [LabelText("ターゲットのマーク")]
    private Marks marks;

    [SerializeField]
    private LayerMask ignoreLayer;

    [SerializeField]
    private List<string> IgnoreTagList;

    [SerializeField] private Transform fromTra = default;

    [SerializeField] public Transform toTra = default;

    [SerializeField] private Transform toTra_min = default;



    private UnityEngine.UI.Image TargetMark = default;

    private float distance = default;
    private float distance_min = default;

    private Vector3 stickPosi = Vector3.zero;
    private Vector3 stickNormal = Vector3.zero;

    private GameObject stickObj = null;

    private List<RaycastDraw> RaycastDrawsList = new List<RaycastDraw>();

    [SerializeField]

    private Transform raycastDrawsParent;



    private void Start()

    {

        distance = Vector3.Distance(fromTra.position, toTra.position);

        distance_min = Vector3.Distance(fromTra.position, toTra_min.position);



        TargetMark = UIManager.Instance.ShotTargetImage;



        // The rays keep the order GetComponentsInChildren returns, and RayCheck takes the first
        // accepted hit in that order. Each ray is given the shared ignoreLayer here.
        foreach (var c in raycastDrawsParent.GetComponentsInChildren<RaycastDraw>())

        {

            c.IgnoreLayer = ignoreLayer;



            RaycastDrawsList.Add(c);

        }

    }



    public override void UpdateMe()

    {

        RayCheck();

    }



    private void RayCheck()

    {

        TargetMark.enabled = false;



        foreach (var rc in RaycastDrawsList)

        {

            if (rc.RayCheck()

            && !IgnoreTagList.Contains(rc.Hit.transform.tag)

            && rc.Hit.transform.gameObject.layer != LayerMask.NameToLayer("Ground"))

            {

                stickPosi = rc.Hit.point;

                stickNormal = rc.Hit.normal;

                stickObj = rc.Hit.transform.gameObject;



                // The hit is stored in every state, but the mark is shown only in Normal or
                // Ragdoll.
                if (DeeeerManager.StateEquals(DSTATE.Normal) || DeeeerManager.StateEquals(DSTATE.Ragdoll))

                {

                    TargetMark.enabled = true;

                }



                var ss = RectTransformUtility.WorldToScreenPoint(Camera.main, rc.Hit.point);



                // The lerp factor is TargetBackSpeed times the frame time. At 10 and 60 fps, the
                // mark closes about a sixth of the remaining gap each frame.
                TargetMark.rectTransform.position = Vector3.Lerp(TargetMark.rectTransform.position, ss, TargetBackSpeed * Time.deltaTime);



                return;

            }

        }



        TargetMark.rectTransform.localPosition = Vector3.Lerp(TargetMark.rectTransform.localPosition, Vector3.zero, TargetBackSpeed * Time.deltaTime);



        marks.MarkChange(TargetMark, marks.Mark_Normal);



        // stickNormal keeps its old value. This does not matter for IsStickable, which checks only
        // the point and the object.
        stickPosi = Vector3.zero;

        stickObj = null;

    }



    public bool CanGrab(GameObject target)

    {

        return false;

    }



    public Vector3 StickPosition()

    {

        return stickPosi;

    }



    public Vector3 StickNormal()

    {

        return stickNormal;

    }



    public GameObject StickObj()

    {

        return stickObj;

    }



    public bool IsStickable()

    {

        // A hit that lies exactly at the world origin counts as no hit.
        return Vector3.Magnitude(stickPosi) > Mathf.Epsilon && stickObj;

    }

}
