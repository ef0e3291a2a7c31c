/*
 * Player skill that lasts for a set time rather than until its motion ends. Enter reads skill 49's
 * current level, taking Seconds as the lifetime and Parameter as the attack rate, builds a ground
 * mask and cross-fades to "skill001". Each Update, once the span timer reaches SPAN, it picks a
 * random point near the player and snaps it to the ground by a downward raycast. It spawns a
 * Thunder_001 attack there, shakes the camera and plays a sound. Both timers advance by
 * BattleManager.GetDeltaTime at the end of Update, and the state returns to IDLE once the lifetime
 * is used up.
 */
using UnityEngine;

public class PlayerState_Skill_007 : PlayerState_SkillBase
{
    /// <summary>
    /// Seconds between strikes. Because mSpan resets to 0 on a strike and that frame's delta is
    /// then added, the real interval is 0.3 plus up to one frame.
    /// </summary>
    private const float SPAN = 0.3f;
    /// <summary>
    /// Maximum horizontal distance of a strike from the player.
    /// </summary>
    private const float RADIUS = 5.0f;

    private LayerMask mGroundMask;

    private float mLifeTime;
    private float mAttackRate;

    private float mSeconds;
    private float mSpan;

    public PlayerState_Skill_007() : base()
    {
    }

    public override void Enter()
    {
        base.Enter();

        UnitPlayer thiz = this.GetThis();
        MotionController motion = thiz.GetController().GetMotion();

        Skill.Level level = Skills.GetSkill(49).GetCurrentLevel();
        // Both ground layers are included, so strikes can land on either kind of ground.
        this.mGroundMask = Game.GetLayerMask(Game.Layer.GROUND, Game.Layer.GROUND_ENEMY);

        // Lifetime and attack rate are read once on entry, so level changes during the skill do
        // not affect it.
        this.mLifeTime   = level.Seconds;
        this.mAttackRate = level.Parameter;

        this.mSeconds = 0.0f;
        // The span starts at 0, so the first strike comes after about 0.3 seconds, not on entry.
        this.mSpan    = 0.0f;

        motion.CrossFade("skill001", 0.133333333f);
    }

    public override void Update()
    {
        UnitPlayer thiz = this.GetThis();
        PlayerController controller = thiz.GetController();

        // 発生時間の終了
        if (this.mSeconds >= this.mLifeTime)
        {
            // The lifetime check runs before the strike check, so no strike happens on the ending
            // frame.
            thiz.SetChangeableAll();
            thiz.ChangeState<UnitState>(UnitState.IDLE);
            return;
        }

        // 攻撃発生
        if (this.mSpan >= PlayerState_Skill_007.SPAN)
        {
            // 攻撃位置を決定
            float scaleRandom = Random.Range(0.0f, 1.0f);
            // 1 - r² with r in [0,1] leans toward the rim: for example, r = 0.5 gives 0.75, or
            // 3.75 units, so half of all strikes land at 3.75 units or farther.
            scaleRandom = 1.0f - (scaleRandom * scaleRandom);

            // Rotating Vector3.forward about the Y axis only gives a horizontal direction, so the
            // offset never changes height.
            Quaternion rotation = Quaternion.Euler(0.0f, Random.Range(0.0f, 360.0f), 0.0f);
            // プレイヤーの位置で補正
            Vector3 position    = controller.GetTransform().position + (rotation * Vector3.forward) * (PlayerState_Skill_007.RADIUS * scaleRandom);
            // 始点
            Vector3 origin      = position;
            // The ray starts at height 100 above the chosen XZ point and is cast downward without
            // a distance limit.
            origin.y = 100.0f;

            // 位置の補正
            RaycastHit hit;
            if (Physics.Raycast(origin, Vector3.down, out hit, float.PositiveInfinity, this.mGroundMask))
            {
                // If nothing on the ground mask is hit, the strike keeps the player's own height.
                position = hit.point;
            }

            Object resource;
            Transform resObject;
            AttackController controllerAttack;

            // 雷を生成
            resource = Resources.Load("Effects/Thunder_001", typeof(Transform));
            resObject = SceneManager.Instantiate<Transform>(resource as Transform);
            resObject.localPosition = position;
            resObject.localRotation = Quaternion.identity;
            resObject.localScale = (resource as Transform).localScale;

            // 当たり判定
            controllerAttack = resObject.GetComponent<AttackController>();
            // Each strike's AttackController receives the attack rate cached in Enter.
            controllerAttack.SetUp(thiz, this.mAttackRate);

            // 地震
            CameraController.GetInstance().Quake(QuakeType.SINE, 0.02f, 0.1f, 1.0f);
            SoundManager.Play(SE.ELECTRIC_SERIES_007);

            // Only a strike resets the span, so the timer keeps accumulating until the next
            // strike.
            this.mSpan = 0.0f;
        }

        // Battle delta time drives both the lifetime and the strike interval.
        float deltaTime = BattleManager.GetDeltaTime();
        this.mSeconds += deltaTime;
        this.mSpan    += deltaTime;
    }
}
