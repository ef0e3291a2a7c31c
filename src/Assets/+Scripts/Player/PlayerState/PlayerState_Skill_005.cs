/*
 * Player skill that plays "skill000" and uses the motion clock to schedule two one-time events.
 * Enter resets both flags and cross-fades in. Each Update spawns a slash effect on the player once
 * motion time reaches 2/30. At 0.75 it fires one Bullet_101 whose attack rate comes from skill
 * 47's current level, and plays a sound. When motion.IsPlaying(0.3f) turns false, it calls
 * SetChangeableAll and changes to IDLE.
 */
using UnityEngine;

public class PlayerState_Skill_005 : PlayerState_SkillBase
{
    /// <summary>
    /// Set once the slash has spawned, so the every-frame time test spawns it only once per entry.
    /// </summary>
    private bool mIsSlash;
    /// <summary>
    /// Set once the bullet has fired, so the 0.75 test fires only once per entry.
    /// </summary>
    private bool mIsAttack;

    public PlayerState_Skill_005() : base()
    {
    }

    public override void Enter()
    {
        base.Enter();

        UnitPlayer thiz = this.GetThis();
        MotionController motion = thiz.GetController().GetMotion();

        // Both flags are cleared on every Enter, so each new use of the skill spawns its slash and
        // bullet again.
        this.mIsSlash = false;
        this.mIsAttack = false;

        motion.CrossFade("skill000", 0.133333333f);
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
            // Returning here skips the spawn checks on the frame the state changes to IDLE.
            return;
        }

        float seconds = motion.GetTime();

        // 静止斬撃
        if (!this.mIsSlash && (seconds >= (2.0f / 30.0f)))
        {
            Object res;
            res = Resources.Load("Effects/Slash_101", typeof(Transform));
            Transform slash = SceneManager.Instantiate<Transform>(res as Transform);
            // The slash is parented to the player with zero local offset and rotation, so it moves
            // with the player.
            slash.parent = controller.GetTransform();
            slash.localPosition = Vector3.zero;
            slash.localRotation = Quaternion.identity;
            // Transform.parent keeps world scale, which alters localScale; copying the prefab's
            // localScale restores its authored size under the player.
            slash.localScale = (res as Transform).localScale;

            this.mIsSlash = true;
        }
        // 攻撃発生
        if (!this.mIsAttack && (seconds >= (0.75f)))
        {
            Object res;
            Transform resRoot;
            Transform resObject;

            // 弾を生成
            res = Resources.Load("Bullets/Bullet_101", typeof(Transform));
            resObject = SceneManager.Instantiate<Transform>(res as Transform);
            // The parent given by SceneManager.Instantiate is saved so it can be restored after
            // the spawn point is set in player-local space.
            resRoot = resObject.parent;
            resObject.parent = controller.GetTransform();
            resObject.localPosition = (Vector3.forward * 0.5f) + (Vector3.up * 0.5f);
            resObject.localRotation = Quaternion.identity;
            resObject.localScale = (res as Transform).localScale;
            // Restoring the old parent keeps the world pose, so the bullet starts 0.5 ahead and
            // 0.5 above the player but does not follow the player afterwards.
            resObject.parent = resRoot;

            // Skill 47's current level supplies Parameter, which SetAttackRate applies to the
            // bullet.
            Skill.Level level = Skills.GetSkill(47).GetCurrentLevel();
            BulletController controllerBullet;
            controllerBullet = resObject.GetComponent<BulletController>();
            controllerBullet.SetUp(thiz, 16.0f, 8.0f, 1.0f, 0);
            controllerBullet.SetAttackRate(level.Parameter);

            // SE再生
            SoundManager.Play(SE.SLASH_001);

            this.mIsAttack = true;
        }
    }
}
