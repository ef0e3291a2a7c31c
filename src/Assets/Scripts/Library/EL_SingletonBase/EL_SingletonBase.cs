using UnityEngine;

/// <summary>
/// シングルトンの基底.
/// 
/// <note>
/// これを持つルートオブジェクトはマップを切り替えても破棄されない(MapManager)
/// </note>
/// </summary>
public abstract class EL_SingletonBase : MonoBehaviour {
}
