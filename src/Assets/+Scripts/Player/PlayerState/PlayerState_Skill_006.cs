/*
 * Player skill that plays "skill001" and fires one homing Bullet_102 when motion time reaches
 * 7.5/30 (0.25). The bullet's attack rate comes from skill 48's current level, and a sound plays
 * with it. When motion.IsPlaying(0.3f) turns false, it calls SetChangeableAll and returns to IDLE.
 */
using UnityEngine;

public class PlayerState_Skill_006 : PlayerState_SkillBase
{
    /// <summary>
    /// One-shot flag, cleared in Enter, that stops the bullet from firing again on later frames.
    /// </summary>
    private bool mIsAttack;

    public PlayerState_Skill_006() : base()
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
            // The return skips the fire check once the state has moved to IDLE.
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
            res = Resources.Load("Bullets/Bullet_102", typeof(Transform));
            resObject = SceneManager.Instantiate<Transform>(res as Transform);
            // The original parent is kept and restored after the local offset is applied, so the
            // bullet spawns relative to the player but is not parented to it.
            resRoot = resObject.parent;
            resObject.parent = controller.GetTransform();
            resObject.localPosition = (Vector3.forward * 0.5f) + (Vector3.up * 0.5f);
            resObject.localRotation = Quaternion.identity;
            resObject.localScale = (res as Transform).localScale;
            resObject.parent = resRoot;

            // Skill 48's level Parameter becomes the bullet's attack rate.
            Skill.Level level = Skills.GetSkill(48).GetCurrentLevel();
            BulletController controllerBullet;
            controllerBullet = resObject.GetComponent<BulletController>();
            controllerBullet.SetUp(thiz, 16.0f, 5.0f, 1.0f);
            controllerBullet.SetAttackRate(level.Parameter);
            // SetHoming is applied after SetUp and SetAttackRate; its two values are passed
            // straight to the bullet.
            controllerBullet.SetHoming(45.0f, 90.0f);

            // SE再生
            SoundManager.Play(SE.ARROW_SERIES_001);

            this.mIsAttack = true;
        }
    }
}
