/*
 * Defeat screen. Retry restarts the battle through BattleManager, and Quit exits to the main
 * scene. SetUp slides a given result UI linearly to Locator's position over 0.3 seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// バトルでの敗北画面.
/// </summary>
public class Menu_ResultLose : ELEZ_Menu
{
	public Transform Locator = null;

	/// <summary>
	/// UIの設定を行う.
	/// </summary>
	/// <param name="iResultUI">配置するUI</param>
	public void SetUp( Transform iResultUI )
	{
		Vector3 position = Locator.localPosition;
		// Adds this menu's own local z to Locator's z, so the target depth follows wherever this
		// menu sits.
		position.z += transform.localPosition.z;

		Hashtable args = iTween.Hash();
		args.Add( "position", position );
		args.Add( "time", 0.3f );
		args.Add( "easetype", iTween.EaseType.linear );
		iTween.MoveTo( iResultUI.gameObject, args );
	}

	/// <summary>
	/// ボタンが押されたときに呼ばれます
	/// </summary>
	/// <param name="iButton">押されたボタン.</param>
	/// <returns>処理が受け付けられた場合は true を返します.</returns>
	public override bool OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( SceneManager.IsChangeScene() )
		{
			return false;
		}
		
		if( IsEnable() == false )
		{
			return false;
		}

		if( iButton.name == "Retry" )
		{
			BattleManager.Restart();
			return true;
		}
		else if( iButton.name == "Quit" )
		{
			BattleManager.Exit( Game.Scene.MAIN );
			return true;
		}

		return base.OnButtonPressed( iButton );
	}
}
