/*
 * Per-frame input router for the game. UpdateInput runs a fixed chain of checks, and a true result
 * ends the frame. Death, timeline playback, an open settings panel and the menu toggle each take
 * input before gameplay does, and a zero time scale stops the zone and DEEEER controls. The debug
 * toggle and cursor state run on every enabled frame, and attack and human release are handled
 * even while menus are open. Static helpers drive timed controller vibration and a short real-time
 * input pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DInputManager : SingletonMonoBehaviour<DInputManager>
{
    public bool IsGameFinished = false;
    private DeeeerManager d;
    private void Start(){
        // Clears any vibration left on the active device at start.
        Vibrate(0, 0, 0);

        // The menu toggle is ignored for two unscaled seconds after start.
        DOVirtual.DelayedCall(2, () =>{
            isEnableMenu = true;
        },ignoreTimeScale:true);
        d = SingletonMonoBehaviour<DeeeerManager>.Instance;
    }

    public bool IsEnableInput = true;
    public void Update(){
        UpdateInput();
    }

    private bool isEnableMenu = false;
    private Tween tween = null;
    private void UpdateInput(){
        // The input pause coroutine sets this false for 0.1 s.
        if(!IsEnableInput){
            return;
        }

        Check_Debug();

        Check_Cursor();

        if (Check_Dead())
        {
            return;
        }

        if(Check_GameFinished()){
            return;
        }

        if(Check_Timeline()){
            return;
        }

        // These release checks come before the settings and menu checks, so letting go of a button
        // while a panel is open still ends the attack or the human form.
        Check_AttackFinish();

        Check_HumanFinish();

        if(Check_Settings()){
            return;
        }

        if(Check_Menu()){
            return;
        }

        if (TimeScaleManager.TimeScale == 0){
            return;
        }

        Check_Zone();

        Check_DEEEER();
    }

    private void Check_Debug()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            UIManager.Instance.DebugPanel.Change();
        }
    }

    private void Check_Cursor()
    {
        // While the menu, settings or enemy editor panel is open, the cursor shows and unlocks and
        // the master volume is halved.
        Cursor.visible = MenuManager.IsOpen || SettingsGUIManager.IsOpen || EnemyEditorManager.IsOpen;
        if (Cursor.visible){
            SoundManager.VolumeChange("Master", 0.5f);
        }
        else{
            SoundManager.VolumeChange("Master", 1);
        }
        Cursor.lockState = Cursor.visible ? CursorLockMode.None : CursorLockMode.Locked;
    }

    private void Check_AttackFinish()
    {
        if (InputUtility.GetButtonUp("Attack"))
        {
            d.AttackFinish();
        }
    }

    private void Check_HumanFinish()
    {
        // Human form lasts only while the Human button is held. On the frame it is released, the
        // DEEEER returns from Human and drops whatever is grabbed.
        if (DeeeerManager.StateEquals(DSTATE.Human) && !InputUtility.GetButton("Human"))
        {
            d.BecomeDeerFrom(DSTATE.Human);
            d.DGrabCheckerScript.GetButtonUp_Human();
        }
    }

    private bool Check_Dead()
    {
        // State Dead or HP at or below zero both count, and returning true blocks every later
        // check, so Menu can only reload the scene.
        if(DeeeerManager.CurrentSTATEValue == DSTATE.Dead 
            || DeeeerManager.Instance.DStatusScript.DeerHP <= 0)
        {
            if (InputUtility.GetButtonDown("Menu"))
            {
                SceneChanger.Reload();
            }
            return true;
        }
        return false;
    }

    private bool Check_Menu()
    {
        if(!isEnableMenu){
            return false;
        }
        if(!SingletonMonoBehaviour<MenuManager>.Instance){
            return false;
        }

        if(InputUtility.GetButtonDown("Menu")){
            if(MenuManager.IsOpen){
                SingletonMonoBehaviour<MenuManager>.Instance.DoMenu(false);
            }else{
                UIManager.Instance.MenuGuid.SetActive(false);
                SingletonMonoBehaviour<MenuManager>.Instance.DoMenu(true);
            }
            return true;
        }
        return false;
    }

    private bool Check_Settings(){
        if(SettingsGUIManager.Instance 
            && SettingsGUIManager.IsOpen 
            && InputUtility.GetButtonDown("Menu")){

            SettingsGUIManager.Instance.DoSettings(false);
            return true;
        }

        // While settings stay open this returns true, so the menu and gameplay checks never run
        // beneath it.
        return SettingsGUIManager.IsOpen;
    }

    private bool Check_Timeline(){
        if(!CityTimelineManager.Instance){
            return false;
        }

        if(CityTimelineManager.Instance.IsTimelinePlaying()){
            if(InputUtility.GetButtonDown("Menu")){
                CityTimelineManager.Instance.SkipTimeline();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// UpdateInput does not read this return value, so a Mount press here also reaches Check_DEEEER
    /// in the same frame.
    /// </summary>
    private bool Check_Zone()
    {
        if(!ZoneManager.Instance)
        {
            return false;
        }

        if (InputUtility.GetButtonDown("Mount"))
        {
            ZoneManager.LoadZoneScnene();
            return true;
        }

        return false;
    }

    private bool Check_GameFinished()
    {
        // Reloads on Menu once IsGameFinished is set, but the method returns false in every case,
        // so the chain continues.
        if (IsGameFinished)
        {
            if (InputUtility.GetButtonDown("Menu"))
            {
                SceneChanger.Reload();
            }
        }
        return false;
    }

    private void Check_DEEEER()
    {
        //ジャンプ
        if (InputUtility.GetButtonDown("Jump"))
        {
            // Jump also releases a held attack through GetButtonUp_Attack.
            d.HeadControllerScript.GetButtonDown_Jump();
            d.DRiderScript.GetButtonDown_Jump();
            d.DAttackScript.GetButtonUp_Attack();
        }

        //マウント
        if (InputUtility.GetButtonDown("Mount"))
        {
            // Equipment gets the first claim on Mount, then riding. A true result leaves the whole
            // method for this frame, which skips the held-Mount and state-specific handling.
            if (d.DEquipCheckerScript.GetButtonDown_Mount()){
                return;
            }
            if (d.DRiderScript.GetButtonDown_Mount()){
                return;
            }
        }
        if (InputUtility.GetButton("Mount"))
        {
            d.DEquipCheckerScript.GetButton_Mount();
        }
        if (InputUtility.GetButtonUp("Mount"))
        {
            d.DEquipCheckerScript.GetButtonUp_Mount();
        }


        if (DeeeerManager.StateEquals(DSTATE.Ride))
        {
            d.DRiderScript.Update_Rider(DeeeerManager.MoveInput);
            if (InputUtility.GetButtonDown("Attack")){
                d.DRiderScript.GetButtonDown_Attack();
            }
        }
        else if(DeeeerManager.StateEquals(DSTATE.Human))
        {
            if (InputUtility.GetButtonDown("Attack"))
            {
                d.DAttackScript.GetButtonDown_Attack();
            }
        }
        else if (DeeeerManager.StateEquals(DSTATE.Normal) || DeeeerManager.StateEquals(DSTATE.Ragdoll))
        {
            if (InputUtility.GetButtonDown("Neck"))
            {
                d.HeadControllerScript.GetButtonDown_Neck();
            }
            if (InputUtility.GetButtonUp("Neck"))
            {
                d.HeadControllerScript.GetButtonUp_Neck();
            }

            // Only the Normal state, not Ragdoll, can turn human, and the grab attempt follows on
            // the same press.
            if (DeeeerManager.StateEquals(DSTATE.Normal) && InputUtility.GetButtonDown("Human"))
            {
                d.BecomeHuman();
                d.DGrabCheckerScript.GetButtonDown_Human();
            }
            // An equipped weapon gets the first claim on the attack, and the regular attack runs
            // only if it declines.
            if (InputUtility.GetButtonDown("Attack"))
            {
                //武器装備してたらそっち
                if(d.DEquipCheckerScript.GetButtonDown_Attack()){
                    return;
                }
                //通常の攻撃
                d.DAttackScript.GetButtonDown_Attack();
            }
        }
    }




    /// <summary>
    /// 一時的にコントローラーを振動させる
    /// </summary>
    public static void Vibrate(float leftIntensity, float rightIntensity, float time){
        // Starts vibration at once, then schedules a stop after time seconds in unscaled time. Any
        // earlier pending stop is killed first, so only the latest call's timer ends the
        // vibration.
        Vibrate(leftIntensity,rightIntensity);
        if(!SingletonMonoBehaviour<DInputManager>.Instance){
            return;
        }

        if(SingletonMonoBehaviour<DInputManager>.Instance.tween != null){
            SingletonMonoBehaviour<DInputManager>.Instance.tween.Kill();
        }
        SingletonMonoBehaviour<DInputManager>.Instance.tween = DOVirtual.DelayedCall(time,()=>{
            Vibrate(0, 0);
        },ignoreTimeScale:true);
    }

    public static void Vibrate(float leftIntensity, float rightIntensity){
        // Follows the vibration setting: with it off, neither starting nor stopping reaches the
        // device.
        if(!SettingsManager.DSettings.Vibration){
            return;
        }
        InControl.InputManager.ActiveDevice.Vibrate(leftIntensity,rightIntensity);
    }


    /// <summary>
    /// 入力を受け付けなくする
    /// 注意：Updateに依存しているので段々時間がかかってくる
    /// </summary>
    public static void InputStopMoment()
    {
        if (!SingletonMonoBehaviour<DInputManager>.Instance)
        {
            return;
        }
        SingletonMonoBehaviour<DInputManager>.Instance.InputStopOneFrame();
    }
    private void InputStopOneFrame()
    {
        StartCoroutine(_InputStopOneFrame());
    }
    private IEnumerator _InputStopOneFrame()
    {
        // Does nothing when no DeeeerManager exists or input is already off, so overlapping pauses
        // do not stack.
        if (!SingletonMonoBehaviour<DeeeerManager>.Instance || !IsEnableInput)
        {
            yield break;
        }

        IsEnableInput = false;
        // Real-time wait, so the 0.1 s pause still ends when the time scale is zero.
        yield return new WaitForSecondsRealtime(0.1f);
        IsEnableInput = true;
    }

}
