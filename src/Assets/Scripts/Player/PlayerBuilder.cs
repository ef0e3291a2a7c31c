/*
 * Assembles a player model from interchangeable parts: a class-specific robe, an aura attached to
 * it, a mask and a grip hung on locators found by name suffix inside the robe, and a blade hung on
 * a locator inside the grip. Each public setter skips unchanged values and forwards to a private
 * forced version. That version destroys the old instance, looks up the ID, instantiates the
 * resource for the current class and re-parents dependent parts. Commit copies the builder's state
 * to the Player and Revert reads it back. Every successful rebuild re-applies visibility and
 * raises OnUpdated so listeners can pick up the new spine.
 */
using UnityEngine;

public class PlayerBuilder : MonoBehaviour {
	private const string TRANSFORM_SPINE = "_Spine1";
	private const string LOCATOR_SUFFIX_MASK = "_Mask";
	private const string LOCATOR_SUFFIX_GRIP = "L_hand";
	private const string LOCATOR_SUFFIX_BLADE = "Edge000";

	private Transform mTransform;
	private MotionController mMotion;

	private bool mIsVisible;
	
	/// <summary>
	/// Starts with an empty handler, so invoking OnUpdated never needs a null check.
	/// </summary>
	public event EL_Event<PlayerBuilder> OnUpdated = (PlayerBuilder A) => { };
	
	private Player mPlayer;

	private Player.Class mClass;
	
	private Transform mAura;
	
	private int mRobeID;
	private Transform mRobe;
	private Transform mSpine;
	private Transform mMaskLocator;
	private Transform mGripLocator;
	
	private int mMaskID;
	private Transform mMask;
	
	private int mGripID;
	private Transform mGrip;
	private Transform mBladeLocator;
	
	private int mBladeID;
	private Transform mBlade;
	
	/// <summary>
	/// Hands the motion controller the Animation under the current robe; SetRobe does the same on
	/// every rebuild, so calling this before or after a robe exists both work.
	/// </summary>
	public void SetUp( MotionController iMotion ) {
		mMotion = iMotion;
		if ( mMotion == null ) {
			return;
		}
		
		if ( mRobe != null ) {
			mMotion.SetUp( mRobe.GetComponentInChildren<Animation>() );
		}
	}
	
	public Transform GetModel() {
		return mRobe;
	}
	
	public Transform GetSpine() {
		return mSpine;
	}
	
	public Transform GetChainRoot() {
		return GetSpine();
	}
	
	public void SetPlayer( Player iPlayer ) {
		mPlayer = iPlayer;
	}
	
	public Player GetPlayer() {
		return mPlayer;
	}
	
	/// <summary>
	/// Writes the class and all four part IDs to the Player. The IDs are the ones the lookups
	/// accepted, so an unknown ID is stored as 0. Does nothing without a Player.
	/// </summary>
	public void Commit() {
		if ( mPlayer == null ) {
			return;
		}
		
		mPlayer.SetClass( mClass );
		
		mPlayer.SetRobeID( mRobeID );
		
		mPlayer.SetMaskID( mMaskID );
		
		mPlayer.SetGripID( mGripID );
		
		mPlayer.SetBladeID( mBladeID );
	}
	
	/// <summary>
	/// Rebuilds from the Player's stored values, or from class LEVEL_1 and ID 0 for every part when
	/// there is no Player; setters skip values equal to the current ones, so only changed parts are
	/// rebuilt.
	/// </summary>
	public void Revert() {
		if ( mPlayer != null ) {
			SetClass( mPlayer.GetClass() );
			
			SetRobe( mPlayer.GetRobeID() );
			
			SetMask( mPlayer.GetMaskID() );
			
			SetGrip( mPlayer.GetGripID() );
			
			SetBlade( mPlayer.GetBladeID() );
		}
		else {
			SetClass( Player.Class.LEVEL_1 );
		
			SetRobe( 0 );
		
			SetMask( 0 );
		
			SetGrip( 0 );
		
			SetBlade( 0 );
		}
	}
	
	public void SetVisible( bool iIs ) {
		SetVisible( iIs, false );
	}
	
	/// <summary>
	/// Enables or disables every Renderer under the robe and the aura; mask, grip and blade are
	/// covered only while they hang inside the robe hierarchy through its locators. Forced calls
	/// re-apply the stored flag to freshly instantiated parts.
	/// </summary>
	private void SetVisible( bool iIs, bool iForce ) {
		if ( !iForce && mIsVisible == iIs ) {
			return;
		}

		mIsVisible = iIs;
		
		if ( mRobe != null ) {
			foreach ( Renderer tChild in mRobe.GetComponentsInChildren<Renderer>() ) {
				tChild.enabled = mIsVisible;
			}
		}
		
		if ( mAura != null ) {
			foreach ( Renderer tChild in mAura.GetComponentsInChildren<Renderer>() ) {
				tChild.enabled = mIsVisible;
			}
		}
	}
	
	public void SetClass( Player.Class iClass ) {
		SetClass( iClass, false );
	}
	
	/// <summary>
	/// The class selects which resource every part loads, so a change rebuilds the aura and then
	/// forces each part to reload. Example: switching class loads Auras/ plus the enum name,
	/// attaches it to the old robe, and SetRobe then detaches it, swaps the robe and re-attaches it
	/// to the new one.
	/// </summary>
	private void SetClass( Player.Class iClass, bool iForce ) {
		if ( !iForce && iClass == mClass ) {
			return;
		}
		
		if ( mAura != null ) {
			Destroy( mAura.gameObject );
		}
		
		mAura = null;
		
		mClass = iClass;

		string tPath = string.Format( "Auras/{0}", mClass );

		Transform tAuraResource = (Transform)Resources.Load( tPath, typeof( Transform ) );
		// Without an aura resource for this class the method stops here, so parts keep their old
		// instances and OnUpdated is not raised.
		if ( tAuraResource == null ) {
			return;
		}
		
		mAura = SceneManager.Instantiate( tAuraResource );
		
		AttachTransform( mRobe, mAura );
		
		tAuraResource = null;
		
		SetRobe( mRobeID, true );
		SetMask( mMaskID, true );
		SetGrip( mGripID, true );
		SetBlade( mBladeID, true );
		
		SetVisible( mIsVisible, true );
		
		OnUpdated( this );
	}
	
	public void SetBlade( int iID ) {
		SetBlade( iID, false );
	}
	
	/// <summary>
	/// The ID is cleared to 0 first, so an unknown ID leaves no blade and ID 0, while a known ID
	/// with no resource for the class keeps its ID but gets no instance; mask, grip and robe follow
	/// the same rule.
	/// </summary>
	private void SetBlade( int iID, bool iForce ) {
		if ( !iForce && iID == mBladeID ) {
			return;
		}
		
		if ( mBlade != null ) {
			Destroy( mBlade.gameObject );
		}
		
		mBlade = null;
		mBladeID = 0;
		
		Blade tBlade = Blades.GetBlade( iID );
		if ( tBlade == null ) {
			return;
		}
		
		mBladeID = tBlade.ID;
		
		Transform tBladeResource = tBlade.GetResource<Transform>( mClass );
		if ( tBladeResource == null ) {
			return;
		}
		
		mBlade = SceneManager.Instantiate( tBladeResource );
		
		// The blade locator comes from the current grip; if no grip provides one, the parent is
		// null and the blade sits at the scene root.
		AttachTransform( mBladeLocator, mBlade );

		SetVisible( mIsVisible, true );
		
		OnUpdated( this );
	}
	
	public void SetGrip( int iID ) {
		SetGrip( iID, false );
	}
	
	private void SetGrip( int iID, bool iForce ) {
		if ( !iForce && iID == mGripID ) {
			return;
		}
		
		// The blade lives under the grip's locator, so it is detached first; otherwise destroying
		// the grip would destroy the blade with it.
		if ( mGrip != null ) {
			if ( mBlade != null ) {
				mBlade.parent = null;
			}
			
			mBladeLocator = null;
			
			Destroy( mGrip.gameObject );
		}
		
		mGrip = null;
		mGripID = 0;
		
		Grip tGrip = Grips.GetGrip( iID );
		if ( tGrip == null ) {
			return;
		}
		
		mGripID = tGrip.ID;
		
		Transform tGripResource = tGrip.GetResource<Transform>( mClass );
		if ( tGripResource == null ) {
			return;
		}
		
		mGrip = SceneManager.Instantiate( tGripResource );
		
		AttachTransform( mGripLocator, mGrip );
		
		// Scans every transform of the new grip; if several names end in the blade suffix, the
		// last one found wins.
		foreach ( Transform tChild in mGrip.GetComponentsInChildren<Transform>() ) {
			if ( IsSuffix( tChild.name, LOCATOR_SUFFIX_BLADE ) ) {
				mBladeLocator = tChild;
			}
		}
		
		// Re-hangs a blade that survived the grip swap on the new locator.
		if ( mBlade != null ) {
			AttachTransform( mBladeLocator, mBlade );
		}

		SetVisible( mIsVisible, true );
		
		OnUpdated( this );
	}
	
	public void SetMask( int iID ) {
		SetMask( iID, false );
	}
	
	private void SetMask( int iID, bool iForce ) {
		if ( !iForce && iID == mMaskID ) {
			return;
		}
		
		if ( mMask != null ) {
			Destroy( mMask.gameObject );
		}
		
		mMask = null;
		mMaskID = 0;
		
		Mask tMask = Masks.GetMask( iID );
		if ( tMask == null ) {
			return;
		}

		mMaskID = tMask.ID;
		
		Transform tMaskResource = tMask.GetResource<Transform>( mClass );
		if ( tMaskResource == null ) {
			return;
		}
		
		mMask = SceneManager.Instantiate( tMaskResource );
		
		AttachTransform( mMaskLocator, mMask );
		
		SetVisible( mIsVisible, true );
		
		OnUpdated( this );
	}
	
	public void SetRobe( int iID ) {
		SetRobe( iID, false );
	}
	
	private void SetRobe( int iID, bool iForce ) {
		if ( !iForce && iID == mRobeID ) {
			return;
		}
		
		// Aura, mask and grip are children of the robe, so they are detached before it is
		// destroyed and re-attached once the new robe's locators are found.
		if ( mRobe != null ) {
			if ( mAura != null ) {
				mAura.parent = null;
			}
			
			if ( mMask != null ) {
				mMask.parent = null;
			}
			
			if ( mGrip != null ) {
				mGrip.parent = null;
			}
			
			// Runs before the old robe and its Animation are destroyed.
			if ( mMotion != null ) {
				mMotion.BackUp();
			}
			
			mSpine = null;
			mMaskLocator = null;
			mGripLocator = null;
			
			Destroy( mRobe.gameObject );
		}
		
		mRobe = null;
		mRobeID = 0;
		
		Robe tRobe = Robes.GetRobe( iID );
		if ( tRobe == null ) {
			return;
		}
		
		mRobeID = tRobe.ID;
		
		Transform tRobeResource = tRobe.GetResource<Transform>( mClass );
		if ( tRobeResource == null ) {
			return;
		}

		mRobe = SceneManager.Instantiate( tRobeResource );
		
		if ( mMotion != null ) {
			mMotion.SetUp( mRobe.GetComponentInChildren<Animation>() );
		}
		
		AttachTransform( mTransform, mRobe );
		
		// Each child name is tested against the spine, mask and grip suffixes in that order, and
		// later matches overwrite earlier ones. Example: a child named Bip_Spine1 becomes the
		// spine.
		foreach ( Transform tChild in mRobe.GetComponentsInChildren<Transform>() ) {
			if ( IsSuffix( tChild.name, TRANSFORM_SPINE ) ) {
				mSpine = tChild;
			}
			else if ( IsSuffix( tChild.name, LOCATOR_SUFFIX_MASK ) ) {
				mMaskLocator = tChild;
			}
			else if ( IsSuffix( tChild.name, LOCATOR_SUFFIX_GRIP ) ) {
				mGripLocator = tChild;
			}
		}

		if ( mAura != null ) {
			AttachTransform( mRobe, mAura );
		}

		if ( mMask != null ) {
			AttachTransform( mMaskLocator, mMask );
		}

		if ( mGrip != null ) {
			AttachTransform( mGripLocator, mGrip );
		}

		SetVisible( mIsVisible, true );
		OnUpdated( this );
	}
	
	/// <summary>
	/// Parents the child with a zeroed local pose and unit scale. It then copies the parent's
	/// layer, or this object's layer when the parent is null, to the child and every descendant so
	/// the part shares its holder's layer.
	/// </summary>
	private void AttachTransform( Transform iParent, Transform iChild ) {
		iChild.parent = iParent;
		iChild.localPosition = Vector3.zero;
		iChild.localRotation = Quaternion.identity;
		iChild.localScale = Vector3.one;
		
		int tLayer = ( iParent != null ) ? iParent.gameObject.layer : gameObject.layer;
		foreach ( Transform tChild in iChild.GetComponentsInChildren<Transform>() ) {
			tChild.gameObject.layer = tLayer;
		}
	}
	
	/// <summary>
	/// Resets all state and takes the player from Player.GetMyself. SetClass is forced so the aura
	/// and default parts are built even though mClass already equals LEVEL_1.
	/// </summary>
	private void Awake() {
		mTransform = transform;
		
		mMotion = null;
		
		mIsVisible = true;
		
		mPlayer = Player.GetMyself();
	
		mClass = Player.Class.LEVEL_1;
		
		mAura = null;
	
		mRobeID = 0;
		mRobe = null;
		mSpine = null;
		mMaskLocator = null;
		mGripLocator = null;
		
		mMaskID = 0;
		mMask = null;
		
		mGripID = 0;
		mGrip = null;
		
		mBladeID = 0;
		mBlade = null;
		
		SetClass( mClass, true );
	}
	
	/// <summary>
	/// Returns true when iName ends with iSuffix, comparing the tail with ordinal string equality.
	/// Example: a 3-character name is shorter than a 6-character suffix and returns false before
	/// Substring is called.
	/// </summary>
	private static bool IsSuffix( string iName, string iSuffix ) {
		int tLength = iName.Length;
		int tLengthSuffix = iSuffix.Length;

		if ( tLength < tLengthSuffix ) {
			return false;
		}

		return iName.Substring( tLength - tLengthSuffix ) == iSuffix;
	}
}
