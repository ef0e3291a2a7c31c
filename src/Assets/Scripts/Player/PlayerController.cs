/*
 * Drives the player unit in battle by wiring a UnitPlayer and a PlayerBuilder together and reading
 * virtual sticks each frame to move, aim and attack. It also spawns bullets on fire and filters
 * incoming damage through evasion. SetUp must run first, because Update returns while no unit
 * exists. The OnUpdated handler subscribed in Awake keeps the base controller's spine in step with
 * the robe the builder last built, and OnFire takes bullet height from that spine.
 */
using UnityEngine;
using System;

[RequireComponent( typeof( PlayerBuilder ) )]
public class PlayerController : UnitController {
	private PlayerBuilder mBuilder;
	private UnitPlayer mUnit;
	
	private Player mPlayer;
	private bool mIsUndead;
	
	public void SetUp( Player iPlayer ) {
		SetUp( iPlayer, null );
	}
	
	public void SetUp( Player iPlayer, Transform iHPGauge ) {
		SetUp( iPlayer, iHPGauge, 0 );
	}
	
	public void SetUp( Player iPlayer, PlayerState iState ) {
		SetUp( iPlayer, null, (int)iState );
	}

	/// <summary>
	/// Order matters. The unit exists before the base SetUp, and the builder gets the motion
	/// controller before Revert builds the model, so the new robe's Animation reaches it. Revert
	/// raises OnUpdated, so the spine is set before the unit's own SetUp and its first state
	/// change.
	/// </summary>
	public void SetUp( Player iPlayer, Transform iHPGauge, int iState ) {
		mUnit = new UnitPlayer( iHPGauge );

		SetUp( mUnit, Game.GetLayerMask( Game.Layer.GROUND ) );
		
		mPlayer = iPlayer;
		
		mBuilder.SetUp( GetMotion() );
		mBuilder.SetPlayer( mPlayer );
		mBuilder.Revert();
		
		mUnit.SetUp( this );

		mUnit.ChangeState( iState );
	}
	
	public PlayerBuilder GetBuilder() {
		return mBuilder;
	}
	
	public UnitPlayer GetUnit() {
		return mUnit;
	}
	
	public void SetUndead( bool iIs ) {
		mIsUndead = iIs;
	}
	
	public bool IsUndead() {
		return mIsUndead;
	}

	public override void SetVisible( bool iIs ) {
		mBuilder.SetVisible( iIs );
	}

	public bool RequestAttack() {
		return mUnit.ChangeState( PlayerState.ATTACK, false, true );
	}

	public bool RequestSkill( int iSlot ) {
		return mUnit.CastSkill( iSlot );
	}

	/// <summary>
	/// Spreads GetMultiShot bullets evenly, 16 degrees per extra bullet, centred on the facing
	/// direction. Example: 3 shots give a 32 degree spread, step 16 and start -16, so bullets fly
	/// at -16, 0 and 16 degrees; with 1 shot the spread is 0 and the Max keeps the divisor at 1.
	/// </summary>
	public bool OnFire() {
		Transform tTransform = GetTransform();
		Vector3 tDirection = tTransform.forward;
		
		// Bullets start 0.2 units ahead of the player, at spine height.
		Vector3 tFirePoint = tTransform.position + tDirection * 0.2f;
		tFirePoint.y = GetSpine().position.y;
		
		float tBulletScatter = 16.0f * ( mPlayer.GetMultiShot() - 1 );
		float tBulletScatterStep = tBulletScatter / Mathf.Max( mPlayer.GetMultiShot() - 1, 1 );
		float tBulletScatterStart = - ( tBulletScatter / 2.0f );

		for ( int i = 0 ; i < mPlayer.GetMultiShot() ; i++ ) {
			float tScatter = tBulletScatterStart + tBulletScatterStep * i;

			Vector3 tVector = Quaternion.AngleAxis( tScatter, Vector3.up ) * tDirection;
		
			Quaternion tRotation = Quaternion.FromToRotation( Vector3.forward, tVector );
			
			Transform tBulletObject = SceneManager.Instantiate( mPlayer.GetBulletResource(), tFirePoint, tRotation ) as Transform;
			
			BulletController tBullet = tBulletObject.GetComponent<BulletController>();
			tBullet.SetUp( mUnit, mUnit.GetRange(), mUnit.GetBulletSpeed(), mUnit.GetBulletSize() );
			tBullet.SetHitStop( 0.066666672f );
			tBullet.SetQuake( 0.03f, 0.03f, 0.2f );
		}
		
		return true;
	}
	
	public override bool OnDamage( out float oDamage, IAttack iAttack ) {
		// Dodge is rolled in hundredths of a percent: an evade rate of 0.25 gives a threshold of
		// 2500, and Range returns 0 to 9999, so 2500 of 10000 rolls dodge.
		bool tIsDodge = UnityEngine.Random.Range( 0, 10000 ) < (int)( 10000 * mUnit.GetEvadeRate() );

		bool tIs = false;
		float tDamage = 0.0f;
		if ( !tIsDodge ) {
			tIs = base.OnDamage( out tDamage, iAttack );
			if ( tIs && tDamage > 0.0f ) {
				// In undead mode or battle debug, a hit that kills the unit is undone by a small
				// heal and a forced return to IDLE.
				if ( IsUndead() || GameDebug.IsBattleDebug() ) {
					if ( GetUnit().IsDead() ) {
						GetUnit().Heal( 0.01f );
						GetUnit().ChangeState( UnitState.IDLE, true, true );
					}
				}
			}
		}		

		// A dodge or a damaging hit applies the attack's invincibility value; a hit that deals no
		// damage does not.
		if ( tIsDodge || tDamage > 0.0f ) {
			mUnit.SetOverInvincible( iAttack.GetInvinsible() );
		}
		
		oDamage = tDamage;
		return tIs;
	}
	
	/// <summary>
	/// Turns toward the nearest enemy only when it lies within aim range, comparing squared
	/// lengths. Otherwise it returns the current forward vector unchanged.
	/// </summary>
	private Vector3 CalculateAutoAim() {
		Transform tTransform = GetTransform();
		Vector3 tPosition = tTransform.position;
		Vector3 tAxisZ = tTransform.forward;
		
		EnemyManager tEnemyManager = BattleManager.GetEnemyManager();
		EnemyController tNearestEnemy = tEnemyManager.GetNearestEnemy( tPosition );
		if ( tNearestEnemy != null ) {
			Vector3 tDirection = tNearestEnemy.transform.position - tPosition;
			
			float tAimRange = mUnit.GetAimRange();
			if ( tDirection.sqrMagnitude < tAimRange * tAimRange ) {
				tAxisZ = tDirection.normalized;
				
				SetDirection( tAxisZ );
			}
		}
		
		return tAxisZ;
	}

	protected override void Awake () {
		base.Awake();
		
		mBuilder = GetComponent<PlayerBuilder>();

		mUnit = null;
		
		mPlayer = null;
		mIsUndead = false;
		
		mBuilder.OnUpdated += OnBuilderUpdated;
	}
	
	protected override void Update () {
		if ( mUnit == null ) {
			return;
		}
		
		if ( BattleManager.IsPause() ) {
			return;
		}

		if ( mUnit.IsDead() == false ) {
			if ( BattleManager.IsBattle() ) {
				UI_VirtualStick tMoveStick = BattleManager.GetMoveStick();
				UI_VirtualStick tFireStick = BattleManager.GetFireStick();

				// New touches are examined only while at least one stick is free. Touches that
				// begin over UI are ignored; the left half of the screen boots the move stick, and
				// the right half boots the fire stick when it is shown.
				if ( !tMoveStick.IsActive() || !tFireStick.IsActive() ) {
					int tTouchCount = EL_InputManager.GetTouchCount();
					for ( int i = 0 ; i < tTouchCount ; i++ ) {
						EL_InputManager.Touch tTouch = new EL_InputManager.Touch();
						if ( EL_InputManager.GetTouch( out tTouch, i ) ) {
							if ( tTouch.Phase != TouchPhase.Began ) {
								continue;
							}
							if ( UI_Manager.IsBetweenUI( tTouch.Position ) ) {
								continue;
							}
							
							if ( tTouch.Position.x < Screen.width / 2 ) {
								if ( !tMoveStick.IsActive() ) {
									tMoveStick.BootStick( tTouch.FingerID );
								}
							}
							else {
								if ( tFireStick.gameObject.active && !tFireStick.IsActive() ) {
									tFireStick.BootStick( tTouch.FingerID );
								}
							}
						}
					}
				}

				if ( tMoveStick.IsActive() ) {
					// Stick x and y map to world x and z, scaled by the unit's speed.
					Vector2 tValue = tMoveStick.GetValue();

					Vector3 tDirection = Vector3.zero;
					tDirection.x = tValue.x;
					tDirection.z = tValue.y;

					SetVelocity( tDirection * mUnit.GetSpeed() );

					mUnit.ChangeState( UnitState.RUN );
				}
				else {
					SetVelocity( Vector3.zero, false );

					mUnit.ChangeState( UnitState.IDLE );
				}

				// With auto aim the fire stick is not read here, and facing is only corrected
				// while in ATTACK. Otherwise the fire stick sets the direction and requests an
				// attack on every frame it is held.
				if ( Game.IsAutoAim() ) {
					if ( mUnit.IsState( PlayerState.ATTACK ) ) {
						CalculateAutoAim();
					}
				}
				else {
					if ( tFireStick.IsActive() ) {
						Vector2 tValue = tFireStick.GetValue();

						Vector3 tDirection = Vector3.zero;
						tDirection.x = tValue.x;
						tDirection.z = tValue.y;

						SetDirection( tDirection );

						RequestAttack();
					}
				}
			}
			else {
				SetVelocity( Vector3.zero, false );
			}
		}
		else {
			SetVelocity( Vector3.zero, false );
		}

		base.Update();
	}

	/// <summary>
	/// Follows model rebuilds so the base controller's spine is the new robe's spine, or null when
	/// the robe has none.
	/// </summary>
	private void OnBuilderUpdated( PlayerBuilder iBuilder ) {
		SetSpine( iBuilder.GetSpine() );
	}
}
