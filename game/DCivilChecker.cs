/*
 * Each frame, unless time is paused, reads arrow-key commands for the player's deer and its
 * followers. It then casts a ray, and when the ray hits a living object tagged as civil, it shows
 * the civilian panel over that object and reads arrow-key commands aimed at it. The civilian and
 * its controller are cached until the ray hits a different transform, while a miss or a dead
 * target hides the panel and clears the cache. Civilians added with the Up key are kept as
 * followers and take on the deer's greet and dance modes.
 */
using System.Collections.Generic;
using UnityEngine;

public class DCivilChecker : RaycastDraw
{
    [SerializeField]
    private LayerMask ignoreLayer;
    private EnemyCivil currentEnemyCivil;
    private EnemyController enemyController;
    private List<EnemyController> Friends = new List<EnemyController>();

    private void Start()
    {
        // Copies the serialized mask into the inherited IgnoreLayer that the ray check uses.
        this.IgnoreLayer = this.ignoreLayer;
    }

    public override void UpdateMe() {
        base.UpdateMe();
        // The base update still runs while paused; only the input and panel logic below stop.
        if(TimeScaleManager.TimeScale == 0f) return;

        // Deer commands are read before the ray check, so Left and Right act on the deer and its
        // followers even with no civilian targeted, and also on the targeted civilian when there
        // is one.
        this.InputCheck_Deer();

        if(!this.RayCheck() || (enemyController && enemyController.HP <= 0))
        {
            this.Reset();
            return;
        }

        // A hit with another tag returns without Reset, so the panel keeps its last state and
        // position.
        if(this.Hit.transform.tag != ConstantScriptable.Tag_Civil) return;

        // Components are looked up only when the hit transform changes; if the hit has no
        // EnemyCivil, the civilian cache is cleared and the panel is left as it was.
        if(!this.currentEnemyCivil || this.currentEnemyCivil.transform != this.Hit.transform)
        {
            this.currentEnemyCivil = this.Hit.transform.GetComponent<EnemyCivil>();
            if(!this.currentEnemyCivil) return;

            this.enemyController = this.currentEnemyCivil.EnemyControllerScript;
            if(this.enemyController.HP <= 0f)
            {
                this.Reset();
                return;
            }
        }

        UIManager.Instance.CivilPanel.gameObject.SetActive(true);
        UIManager.Instance.CivilButtonsPanel.SetActive(true);
        // The panel tracks the civilian's screen position every frame.
        UIManager.Instance.CivilPanel.position = RectTransformUtility.WorldToScreenPoint(Camera.main, this.currentEnemyCivil.transform.position);

        // Text 0 shows for civilians that are not friends and text 1 for friends, so exactly one
        // of the two is active.
        UIManager.Instance.CivilDeerifyTexts[0].SetActive(!this.currentEnemyCivil.EnemyControllerScript.EnemyAgentController.IsFriend);
        UIManager.Instance.CivilDeerifyTexts[1].SetActive(this.currentEnemyCivil.EnemyControllerScript.EnemyAgentController.IsFriend);

        this.InputCheck_Enemy();
    }

    private void Reset()
    {
        this.currentEnemyCivil = null;
        this.enemyController = null;
        UIManager.Instance.CivilPanel.gameObject.SetActive(false);
        UIManager.Instance.CivilButtonsPanel.SetActive(false);
    }

    private void InputCheck_Deer()
    {
        if(InputUtility.GetKeyDown(KeyCode.LeftArrow))
        {
            DeeeerManager.Instance.DHumanScript.Greet();
            this.FriendsModeChange(AgentMode.Dialogue_Greet);
        }

        if(InputUtility.GetKeyDown(KeyCode.RightArrow))
        {
            DeeeerManager.Instance.DHumanScript.Dance();
            this.FriendsModeChange(AgentMode.Dialogue_Dance);
        }
    }

    private void InputCheck_Enemy()
    {
        if(!this.enemyController) return;

        if(InputUtility.GetKeyDown(KeyCode.LeftArrow))
        {
            var tvMan = this.enemyController as TVMan;
            if(tvMan) tvMan.PlayVoice();
            else SoundManager.PlaySound_PitchRandom(ESound.Speech_Friends, 50f);

            this.enemyController.ModeChange(AgentMode.Dialogue_Greet);
		}

		if(InputUtility.GetKeyDown(KeyCode.UpArrow))
        {
            // Up toggles membership: the first press adds the civilian and sets Follow, and the
            // next press removes it and sets Patrol.
            if(!this.Friends.Contains(this.enemyController))
			{
				SoundManager.PlaySound(ESound.Friend_Add,1);

				this.Friends.Add(this.enemyController);
                this.enemyController.ModeChange(AgentMode.Follow);

            }
            else
            {
                SoundManager.PlaySound(ESound.Friend_Remove, 1);
			
                this.Friends.Remove(this.enemyController);
				this.enemyController.ModeChange(AgentMode.Patrol);
            }
		}

        if(InputUtility.GetKeyDown(KeyCode.RightArrow))
        {
            this.enemyController.ModeChange(AgentMode.Dialogue_Dance);
        }
    }

    private void FriendsModeChange(AgentMode agentMode)
    {
        foreach(var friend in this.Friends)
        {
            // Destroyed followers stay in the list, but Unity's null check skips them.
            if(friend) friend.ModeChange(agentMode);
        }
    }
}
