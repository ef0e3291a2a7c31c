/*
 * Shows one prefab chosen by Type and an integer ID. GetResource builds a Resources path, either
 * from a format constant with a three-digit ID (7 becomes "StageImages/StageImage_007") or from a
 * catalog's path method. SetResource loads it, instantiates it through EL_ObjectLinker and keeps
 * the instance until ResetResource destroys it. An ID of 0 means nothing is shown.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent( typeof( EL_ObjectLinker ) )]
public class UI_Resource : UI_Color
{
	private const string FORMAT_STAGE_IMAGE      = "StageImages/StageImage_{0:000}";
	private const string FORMAT_STAGE_LABEL      = "StageTitles/StageTitle_{0:000}";
	private const string FORMAT_STAGE_BACKGROUND = "StageBackgrounds/StageBackground_{0:000}";
	
	private const string FORMAT_DAILY_BACKGROUND = "DailyBackgrounds/Background_{0:000}";
	private const string FORMAT_DAILY_DAY        = "DailyDays/Day_{0:000}";
	private const string FORMAT_DAILY_SKULL      = "DailySkulls/Skull_{0:000}";
	private const string FORMAT_PRODUCT_ICON     = "ProductIcons/Icon_{0:000}";

	public UI_ResourceType Type = UI_ResourceType.STAGE_IMAGE;
	
	private EL_ObjectLinker  mLinker   = null;
	
	private int              mID       = 0;
	private GameObject       mResource = null;

	//--------------------------------
	// Public Methods
	//--------------------------------
	public GameObject Get()
	{
		return this.mResource;
	}

	public void SetResource( int iID )
	{
		// Because mID is 0 when nothing is shown, SetResource(0) never loads anything.
		if ( iID == this.mID )
		{
			return;
		}
		
		// The previous instance goes first, so a failed load leaves the slot empty with mID 0.
		this.ResetResource();
		
		Transform  theResource  = this.GetResource( iID );
		if ( theResource == null )
		{
			return;
		}
		
		// The linker's Object is set only for the Create call and cleared afterwards.
		this.mLinker.Object = theResource;
		this.mResource = this.mLinker.Create().gameObject;
		this.mLinker.Object = null;
		
		ELEZ_Button  theButton = this.mResource.GetComponent<ELEZ_Button>();
		if ( theButton != null )
		{
			theButton.SetUp();
		}
		
		// The ID is recorded only on success, so asking for the same ID after a failed load tries
		// again.
		this.mID = iID;
	}
	
	public void ResetResource()
	{
		if ( this.mResource != null )
		{
			GameObject.Destroy( this.mResource );
		}
		
		this.mID = 0;
		this.mResource = null;
	}

	//--------------------------------
	// Internal Methods
	//--------------------------------
	private Transform GetResource( int iID )
	{
		Transform  theResource = null;

		switch ( this.Type )
		{
		case UI_ResourceType.STAGE_IMAGE:
			theResource = this.LoadResource<Transform>( string.Format( FORMAT_STAGE_IMAGE, iID ) );
			break;

		case UI_ResourceType.STAGE_LABEL:
	  {
			string  theBasePath = string.Format( FORMAT_STAGE_LABEL, iID );
			// Stage labels look for a language-specific prefab first, such as
			// "StageTitles/StageTitle_003_" plus the language, and fall back to the plain path.
			string  theLanguage = theBasePath + "_" + Localize.GetLanguage();
			theResource = this.LoadResource<Transform>( theLanguage );
			if ( theResource == null )
			{
				theResource = this.LoadResource<Transform>( theBasePath );
			}
			break;
	  }

		case UI_ResourceType.STAGE_BACKGROUND:
			theResource = this.LoadResource<Transform>( string.Format( FORMAT_STAGE_BACKGROUND, iID ) );
			break;

		case UI_ResourceType.ITEM_SMALL_ICON:
			theResource = this.LoadResource<Transform>( Items.GetSmallIconResourcePath( iID ) );
			break;
	
		case UI_ResourceType.ITEM_LARGE_ICON:
			theResource = this.LoadResource<Transform>( Items.GetLargeIconResourcePath( iID ) );
			break;
	
		case UI_ResourceType.MASK_ICON:
			theResource = this.LoadResource<Transform>( Masks.GetIconResourcePath( iID ) );
			break;
	
		case UI_ResourceType.ROBE_ICON:
			theResource = this.LoadResource<Transform>( Robes.GetIconResourcePath( iID ) );
			break;
	
		case UI_ResourceType.GRIP_ICON:
			theResource = this.LoadResource<Transform>( Grips.GetIconResourcePath( iID ) );
			break;
	
		case UI_ResourceType.BLADE_ICON:
			theResource = this.LoadResource<Transform>( Blades.GetIconResourcePath( iID ) );
			break;
	
		case UI_ResourceType.MATERIAL_ICON:
			theResource = this.LoadResource<Transform>( Items.GetMaterialIconResourcePath( iID ) );
			break;

		case UI_ResourceType.PORSION_ICON:
			theResource = this.LoadResource<Transform>( Porsions.GetIconResourcePath( iID ) );
			break;
	
		case UI_ResourceType.SKILL_ICON:
	  {
			// Skill icons go through the skill's IconID; an unknown skill ID falls back to icon 0.
			Skill  theSkill  = Skills.GetSkill( iID );
			int    theIconID = theSkill != null ? theSkill.IconID : 0;
			theResource = this.LoadResource<Transform>( Skills.GetIconResourcePath( theIconID ) );
			break;
	  }

		case UI_ResourceType.SKILL_SMALL_ICON:
	  {
			Skill  theSkill  = Skills.GetSkill( iID );
			int    theIconID = theSkill != null ? theSkill.IconID : 0;
			theResource = this.LoadResource<Transform>( Skills.GetSmallIconResourcePath( theIconID ) );
			break;
	  }

		case UI_ResourceType.SKILL_BATTLE_ICON:
	  {
			Skill  theSkill  = Skills.GetSkill( iID );
			int    theIconID = theSkill != null ? theSkill.IconID : 0;
			theResource = this.LoadResource<Transform>( Skills.GetBattleIconResourcePath( theIconID ) );
			break;
	  }

		case UI_ResourceType.DAILY_BACKGROUND:
			theResource = this.LoadResource<Transform>( string.Format( FORMAT_DAILY_BACKGROUND, iID ) );
			break;
		
		case UI_ResourceType.DAILY_DAY:
			theResource = this.LoadResource<Transform>( string.Format( FORMAT_DAILY_DAY, iID ) );
			break;
		
		case UI_ResourceType.DAILY_SKULL:
			theResource = this.LoadResource<Transform>( string.Format( FORMAT_DAILY_SKULL, iID ) );
			break;

		case UI_ResourceType.PRODUCT_ICON:
			theResource = this.LoadResource<Transform>( string.Format( FORMAT_PRODUCT_ICON, iID ) );
			break;
			
		default:
			// An unhandled type logs an error and returns null, leaving nothing shown.
			Debug.LogError( "Resource type [" + this.Type + "] is not found." );
			break;
		}

		return theResource;
	}

	private T_TYPE LoadResource<T_TYPE>( string iPath ) where T_TYPE : Component
	{
		// Resources.Load returns null when nothing of that type is at the path, and callers treat
		// null as a missing resource.
		return (T_TYPE) Resources.Load( iPath, typeof( T_TYPE ) );
	}

	//--------------------------------
	// Built-in Methods
	//--------------------------------
	private void Awake()
	{
		// RequireComponent guarantees the linker exists on this object.
		this.mLinker   = this.GetComponent<EL_ObjectLinker>();
		
		this.mID       = 0;
		this.mResource = null;
	}
}
