/*
 * Holds the Porsion table loaded by the XML import singleton. Each entry carries localized text,
 * price, rate and a held count clamped to 0 to POSSESS_MAX. Porsions exposes the entries as a
 * static array and an ID map once Initialize has run, and loads icon resources by ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Porsion : EL_IDMapValue<int> {
	public const int ID_HP = 1;
	public const int ID_ATTACK = 2;
	public const int ID_SPEED = 3;
	public const int ID_ATTACK_SPEED = 4;
	public const int POSSESS_MAX = 999;

	public int ID;
	
	public Localize.String Name;
	public Localize.String Description;
	
	public int Price;
	
	public float Rate;
	
	private int mPossessCount;

	public int GetID() {
		return ID;
	}

	public int SetPossessCount( int iCount ) {
		mPossessCount = Mathf.Clamp( iCount, 0, POSSESS_MAX );
		return GetPossessCount();
	}
	
	public int GetPossessCount() {
		return mPossessCount;
	}
	
	/// <summary>
	/// Returns the change actually applied. The sign check catches int overflow: with 999 held and
	/// iCount near int.MaxValue the sum wraps negative, clamps to 0 and gives a negative delta for
	/// a positive request, so the count is reset to 999.
	/// </summary>
	public int AddPossessCount( int iCount ) {
		bool tIsPlus = iCount >= 0;

		int tBefore = GetPossessCount();
		
		SetPossessCount( tBefore + iCount );
		
		int tDelta = GetPossessCount() - tBefore;
		if ( tIsPlus && tDelta < 0 ) {
			SetPossessCount( POSSESS_MAX );
		}
		else if ( !tIsPlus && tDelta > 0 ) {
			SetPossessCount( 0 );
		}
		
		return GetPossessCount() - tBefore;
	}
	
	public T_TYPE GetIconResource<T_TYPE>() where T_TYPE : UnityEngine.Object {
		return Porsions.GetIconResource<T_TYPE>( ID );
	}
}

public class Porsions : XMLImportSingleton<Porsions> {
	/// <summary>
	/// Pads the ID to three digits, so ID 7 loads PorsionIcons/Icon_007.
	/// </summary>
	private const string ICON_RESOURCE_PATH_FORMAT = "PorsionIcons/Icon_{0:000}";
	
	public Porsion[] List;
	
	private static Porsion[] sPorsions = null;

	public static Porsion[] GetPorsions() {
		return sPorsions;
	}

	private static EL_IDMap<int, Porsion> sPorsionMap = null;

	/// <summary>
	/// Returns null for an unknown ID.
	/// </summary>
	public static Porsion GetPorsion( int iID ) {
		return ( sPorsionMap.ContainsKey( iID ) ) ? sPorsionMap[ iID ] : null;
	}

	protected override void Initialize() {
		sPorsions = List;

		sPorsionMap = new EL_IDMap<int, Porsion>( List, 0 );
	}
	
	public static T_TYPE GetIconResource<T_TYPE>( int iID ) where T_TYPE : UnityEngine.Object {
		return (T_TYPE)Resources.Load( GetIconResourcePath( iID ), typeof( T_TYPE ) );
	}

	public static string GetIconResourcePath( int iID ) {
		return string.Format( ICON_RESOURCE_PATH_FORMAT, iID );
	}
}
