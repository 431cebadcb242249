/*
 * Places a character's left and right foot transforms from ray-hit poses. The FootTrans methods
 * build a target in the body's local space: a side offset of foot_wide, the hit height, and a
 * forward offset scaled by hip_hi, change and mov_vec_local_z. When the switch is 1, they blend
 * the foot's position and rotation toward that target. The FootOut methods add a pitch about the x
 * axis, a lift, and a forward push. Each method writes into the Transform it is given and returns
 * it.
 */
using UnityEngine;

public class FootIkSolver
{
    public static Transform LeftFootTrans(Vector3 move, Transform this_trans, Quaternion _bkl_ray_rot, Vector3 bkl_ray_pos, float mov_vec_local_z, float change, float hip_hi, float _foot_hi, float cont_bl_lmt, float ds_val, float foot_wide, float cont_bl_sins, float run_ds_val, float bias, float swch_bl, Vector3 bkl_pos, Quaternion bkl_ray_rot, Transform lfoot_trans)
    {
        // The lift is _foot_hi*(1-cont_bl_lmt)^4*ds_val, so cont_bl_lmt 0.5 gives 1/16 of it and
        // cont_bl_lmt 1 gives none. bkl_pos22 is a lower variant with half the forward offset, and
        // the two are lerped by run_ds_val+bias, which Vector3.Lerp clamps to 0..1.
        Vector3 bkl_cv_pos = this_trans.InverseTransformPoint(bkl_ray_pos),
            bkl_pos2 = new Vector3(0, _foot_hi, 0) * ((1 - cont_bl_lmt) * (1 - cont_bl_lmt) * (1 - cont_bl_lmt) * (1 - cont_bl_lmt)) * ds_val + new Vector3(-foot_wide, bkl_cv_pos.y, 0.2f * hip_hi * change * mov_vec_local_z),
            bkl_pos2gl = this_trans.TransformPoint(bkl_pos2),
            bkl_pos22 = new Vector3(-foot_wide, _foot_hi * ds_val * cont_bl_sins * cont_bl_sins * 0.1f + bkl_cv_pos.y, 0.1f * hip_hi * change * mov_vec_local_z),
            bkl_pos22gl = this_trans.TransformPoint(bkl_pos22),
            bkl_pos22gl2 = Vector3.Lerp(bkl_pos22gl, bkl_pos2gl, run_ds_val + bias);
        // Only an exact 1 blends the foot; any other value writes the bkl_pos and bkl_ray_rot
        // arguments back unchanged.
        if (swch_bl == 1)
        {
            // Moves the fraction cont_bl_lmt of the way to the target and adds a lead of
            // 0.48*move*run_ds_val squared.
            bkl_pos = 0.48f * move * run_ds_val * run_ds_val + bkl_pos + ((bkl_pos22gl2) - bkl_pos) * cont_bl_lmt;
            // The target rotation is the hit rotation composed with the body rotation;
            // Quaternion.Lerp clamps cont_bl_lmt to 0..1.
            bkl_ray_rot = Quaternion.Lerp(bkl_ray_rot, _bkl_ray_rot * this_trans.rotation, cont_bl_lmt);
        }
        lfoot_trans.rotation = bkl_ray_rot;
        lfoot_trans.position = bkl_pos;
        return lfoot_trans;
    }
    public static Transform LeftFootOut(Transform this_trans, Vector3 bkl_pos, float hip_hi, float bkl_qua_plus, float ds_val, float bias, float mov_vec_local_z, float foot_rot, Transform lfoot_trans, Quaternion bkl_ray_rot, float _foot_size, Vector3 mov_vec, float cont_bl_sins_w, float foot_up, float foot_forward)
    {
        // Gives the foot's local forward depth in units of hip_hi; a zero hip_hi yields infinity
        // or NaN.
        float _bkl_pos_hi = this_trans.InverseTransformPoint(bkl_pos).z / hip_hi;

        // Clamped to zero or below, so only feet behind the body add pitch. For example, -0.5
        // squared times 40 adds 10 degrees before foot_rot.
        if (_bkl_pos_hi > 0)
        {
            _bkl_pos_hi = 0;
        }
        Quaternion bkl_qua_plus2 = Quaternion.AngleAxis((bkl_qua_plus * (ds_val * mov_vec_local_z + bias) * 30 + _bkl_pos_hi * _bkl_pos_hi * 40) * foot_rot, Vector3.right);
        lfoot_trans.rotation = bkl_ray_rot * bkl_qua_plus2;
        // Mathf.Sin takes the quaternion's x component, not its angle.
        Vector3 sfd = this_trans.up * Mathf.Sin(bkl_qua_plus2.x) * _foot_size + mov_vec * Mathf.Sin(bkl_qua_plus2.x) * _foot_size * ds_val;
        // Keeps the lift from pushing the foot below its world height.
        if (sfd.y < 0)
        {
            sfd.y = 0;
        }
        // With non-positive cont_bl_sins_w and positive factors, the subtracted term can only move
        // the foot forward.
        if (cont_bl_sins_w > 0)
        {
            cont_bl_sins_w = 0;
        }
        lfoot_trans.position = bkl_pos + sfd + this_trans.up * foot_up - this_trans.forward * cont_bl_sins_w * hip_hi * ds_val * foot_forward;
        return lfoot_trans;
    }
    /// <summary>
    /// Mirrors LeftFootTrans with a positive foot_wide side offset.
    /// </summary>
    public static Transform RightFootTrans(Vector3 move, Transform this_trans, Quaternion _bkr_ray_rot, Vector3 bkr_ray_pos, float mov_vec_local_z, float change, float hip_hi, float _foot_hi, float cont_br_lmt, float ds_val, float foot_wide, float cont_br_sins, float run_ds_val, float bias, float swch_br, Vector3 bkr_pos, Quaternion bkr_ray_rot, Transform rfoot_trans)
    {
        Vector3 bkr_cv_pos = this_trans.InverseTransformPoint(bkr_ray_pos),
            bkr_pos2 = new Vector3(0, _foot_hi, 0) * ((1 - cont_br_lmt) * (1 - cont_br_lmt) * (1 - cont_br_lmt) * (1 - cont_br_lmt)) * ds_val + new Vector3(foot_wide, bkr_cv_pos.y, 0.2f * hip_hi * change * mov_vec_local_z),
            bkr_pos2gl = this_trans.TransformPoint(bkr_pos2),
            bkr_pos22 = new Vector3(foot_wide, _foot_hi * ds_val * cont_br_sins * cont_br_sins * 0.1f + bkr_cv_pos.y, 0.1f * hip_hi * change * mov_vec_local_z),
            bkr_pos22gl = this_trans.TransformPoint(bkr_pos22),
            bkr_pos22gl2 = Vector3.Lerp(bkr_pos22gl, bkr_pos2gl, run_ds_val + bias);
        if (swch_br == 1)
        {
            bkr_pos = 0.48f * move * run_ds_val * run_ds_val + bkr_pos + (bkr_pos22gl2 - bkr_pos) * cont_br_lmt;
            bkr_ray_rot = Quaternion.Lerp(bkr_ray_rot, _bkr_ray_rot * this_trans.rotation, cont_br_lmt);
        }
        rfoot_trans.position = bkr_pos;
        rfoot_trans.rotation = bkr_ray_rot;
        return rfoot_trans;
    }
    /// <summary>
    /// Mirrors LeftFootOut for the right foot.
    /// </summary>
    public static Transform RightFootOut(Transform this_trans, Vector3 bkr_pos, float hip_hi, float bkr_qua_plus, float ds_val, float bias, float mov_vec_local_z, float foot_rot, Transform rfoot_trans, Quaternion bkr_ray_rot, float _foot_size, Vector3 mov_vec, float cont_br_sins_w, float foot_up, float foot_forward)
    {
        float _bkr_pos_hi = this_trans.InverseTransformPoint(bkr_pos).z / hip_hi;

        if (_bkr_pos_hi > 0)
        {
            _bkr_pos_hi = 0;
        }
        Quaternion bkr_qua_plus2 = Quaternion.AngleAxis((bkr_qua_plus * (ds_val * mov_vec_local_z + bias) * 30 + _bkr_pos_hi * _bkr_pos_hi * 40) * foot_rot, Vector3.right);
        rfoot_trans.rotation = bkr_ray_rot * bkr_qua_plus2;
        Vector3 sfd = this_trans.up * Mathf.Sin(bkr_qua_plus2.x) * _foot_size + mov_vec * Mathf.Sin(bkr_qua_plus2.x) * _foot_size * ds_val;
        if (sfd.y < 0)
        {
            sfd.y = 0;
        }
        if (cont_br_sins_w > 0)
        {
            cont_br_sins_w = 0;
        }
        rfoot_trans.position = bkr_pos + sfd + this_trans.up * foot_up - this_trans.forward * cont_br_sins_w * hip_hi * ds_val * foot_forward;
        return rfoot_trans;
    }
}
