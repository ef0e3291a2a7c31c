/*
 * A damage area that hurts party units standing in its trigger and then gives each hit unit a
 * short cooldown. OnTriggerStay applies the attack and records the unit in mSecondsMap with 0.5
 * seconds. Update counts those timers down by battle delta time and drops the expired entries, so
 * a unit that stays inside is hit again about every half second.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MapGimmick_Damage : MonoBehaviour
{
/*
 * 変数定義
 */
    private Dictionary<UnitController, float>  mSecondsMap;

/*
 * Unity関数
 */
    void    Awake   ()
    {
        // 初期化
        mSecondsMap = new Dictionary<UnitController, float>();
    }

    void    Update  ()
    {
        List<UnitController>    tList = new List<UnitController>();

        UnitController[]    tControllers = new UnitController[mSecondsMap.Count];
        // The keys are copied to an array first because the loop writes to the dictionary, which
        // cannot change while its key collection is being enumerated.
        mSecondsMap.Keys.CopyTo(tControllers, 0);
        foreach (UnitController tController in tControllers)
        {
            float   tSeconds = mSecondsMap[tController];
            tSeconds = Mathf.Max(tSeconds - BattleManager.GetDeltaTime(), 0.0f);
            // Mathf.Max clamps the timer at zero, so the exact comparison detects expiry; removal
            // waits for the second loop.
            if (tSeconds == 0.0f)
            {
                tList.Add(tController);
            }
            else
            {
                mSecondsMap[tController] = tSeconds;
            }
        }

        foreach (UnitController tController in tList)
        {
            mSecondsMap.Remove(tController);
        }
    }

    void    OnTriggerStay   ( Collider iCollider )
    {
        Rigidbody   tRigidbody = iCollider.attachedRigidbody;
        if (tRigidbody == null) { return; }

        UnitController  tController = tRigidbody.GetComponent<UnitController>();
        if (tController == null) { return; }

        UnitBase    tUnit = tController.GetUnit();
        if (tUnit == null) { return; }

        // ドラゴのみのダメージ判定
        if (tUnit.GetKind() != UnitKind.PARTY) { return; }

        // その他の判定
        if (mSecondsMap.ContainsKey(tController)) { return; }

        // ダメージ処理
        {
			// 攻撃設定
			AttackDirect tAttack = new AttackDirect();
            // The cooldown is recorded only when OnDamage reports success, so a unit whose damage
            // is refused is tried again on the next physics step.
            tAttack.SetAttack(10.0f);
			tAttack.SetEarth( true );
        
			// ダメージ処理
	        if (tController.OnDamage(tAttack))
	        {
		        // エフェクト設定
		        Transform   tEffect = (Transform)Resources.Load
			        ("Effects/Hit_200", typeof(Transform));
		
		        Transform   tInstance = SceneManager.Instantiate<Transform>
			        (tEffect);
		        tEffect = null;
		
		        // Parenting to the spine with a zero localPosition places the effect at the spine.
		        // Reparenting to the unit's root then keeps that world position while rotation and
		        // scale are reset relative to the root.
		        tInstance.parent = tController.GetSpine();
		        tInstance.localPosition = Vector3.zero;

		        tInstance.parent = tController.GetTransform();
		        tInstance.localRotation = Quaternion.identity;
		        tInstance.localScale = Vector3.one;
		
		        // 記録処理
		        mSecondsMap.Add(tController, 0.5f);
	        }
		}
    }

}
