/*
 * Player skill that plays "skill001" and, when motion time reaches 7.5/30 (0.25), spawns a
 * BlackHole effect 0.5 above the player. The BlackHoleController receives skill 50's current level
 * Seconds and Parameter, and a sound plays. When motion.IsPlaying(0.3f) turns false, it calls
 * SetChangeableAll and returns to IDLE.
 */
using UnityEngine;

public class PlayerState_Skill_008 : PlayerState_SkillBase
{
    /// <summary>
    /// Cleared in Enter, then set after the spawn, so only one black hole appears per use.
    /// </summary>
    private bool mIsAttack;

    public PlayerState_Skill_008() : base()
    {
    }

    public override void Enter()
    {
        base.Enter();

        UnitPlayer thiz = this.GetThis();
        MotionController motion = thiz.GetController().GetMotion();

        this.mIsAttack = false;

        motion.CrossFade("skill001", 0.133333333f);
    }

    public override void Update()
    {
        UnitPlayer thiz = this.GetThis();
        PlayerController controller = thiz.GetController();
        MotionController motion = controller.GetMotion();

        // モーションの終了
        if (!motion.IsPlaying(0.3f))
        {
            thiz.SetChangeableAll();
            thiz.ChangeState<UnitState>(UnitState.IDLE);
            return;
        }

        float seconds = motion.GetTime();

        // 攻撃発生
        if (!this.mIsAttack && (seconds >= (7.5f / 30.0f)))
        {
            Object res;
            Transform resRoot;
            Transform resObject;

            // 弾を生成
            res = Resources.Load("Effects/BlackHole", typeof(Transform));
            resObject = SceneManager.Instantiate<Transform>(res as Transform);
            // Saving and restoring the original parent places the object relative to the player
            // without keeping it attached.
            resRoot = resObject.parent;
            resObject.parent = controller.GetTransform();
            resObject.localPosition = Vector3.up * 0.5f;
            resObject.localRotation = Quaternion.identity;
            resObject.localScale = (res as Transform).localScale;
            resObject.parent = resRoot;

            Skill.Level level = Skills.GetSkill(50).GetCurrentLevel();
            BlackHoleController controllerBullet;
            controllerBullet = resObject.GetComponent<BlackHoleController>();
            // Level Seconds and Parameter are passed unchanged to the BlackHoleController.
            controllerBullet.SetUp(thiz, level.Seconds, level.Parameter);

            // SE再生
            SoundManager.Play(SE.ELECTRIC_SERIES_004);

            this.mIsAttack = true;
        }
    }
}
