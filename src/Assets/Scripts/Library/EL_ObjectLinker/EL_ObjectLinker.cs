/*
 * Creates a copy of the linked prefab under this object, placed at its origin with no rotation,
 * keeping the prefab's scale and name, and moves the whole copy onto this object's layer.
 */
using UnityEngine;

/// <summary>
/// リンクしたオブジェクト(プレハブ)を子として生成する.
/// </summary>
public class EL_ObjectLinker : MonoBehaviour {
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// リンクするオブジェクト(プレハブ).
	/// </summary>
	public Transform Object;

	//============================================================
	// GLOBAL METHODS
	//============================================================
	/// <summary>
	/// リンクしたオブジェクトを子として生成する.
	/// 位置・回転はゼロ、スケールと名前はプレハブのまま、レイヤーは自身と同じ.
	/// </summary>
	/// <returns>生成したオブジェクト</returns>
	public Transform Create() {
		Transform	aTransform	= (Transform)Instantiate(Object);
		// The parent is set first so the local position and rotation below are relative to this
		// object.
		aTransform.parent			= transform;
		aTransform.localPosition	= Vector3.zero;
		aTransform.localRotation	= Quaternion.identity;
		aTransform.localScale		= Object.localScale;
		aTransform.name				= Object.name;

		// Passing true includes inactive children, and the list also holds the copy's root.
		foreach(Transform aChild in aTransform.GetComponentsInChildren<Transform>(true)) {
			aChild.gameObject.layer = gameObject.layer;
		}

		return aTransform;
	}
}
