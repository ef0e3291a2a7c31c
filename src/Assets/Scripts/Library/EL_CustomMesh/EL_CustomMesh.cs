using System;

using UnityEngine;

/// <summary>
/// 頂点を直接編集できるメッシュ.
/// 
/// <note>
/// Create で頂点を作り、GetVertices の配列を書き換えて UpdateMesh でメッシュに反映する.
/// 描画するレンダラーはない.
/// </note>
/// </summary>
public class EL_CustomMesh : MonoBehaviour {
	//============================================================
	// TYPE
	//============================================================
	/// <summary>
	/// メッシュの形.
	/// </summary>
	public enum MeshType {
		CIRCLE,		// 輪
	}

	/// <summary>
	/// 輪の形.
	/// </summary>
	[Serializable]
	public struct CircleParameter {
		/// <summary>
		/// 分割数.
		/// </summary>
		public int		DivideCount;

		/// <summary>
		/// 内側の半径.
		/// </summary>
		public float	InnerRadius;

		/// <summary>
		/// 外側の半径.
		/// </summary>
		public float	OuterRadius;
	}

	/// <summary>
	/// 頂点.
	/// </summary>
	public struct Vertex {
		public Vector2	UV;
		public Color	Color;
		public Vector3	Position;
	}

	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// メッシュの形.
	/// </summary>
	private MeshType		mType;

	/// <summary>
	/// 輪の形.
	/// </summary>
	private CircleParameter	mCircle;

	/// <summary>
	/// マテリアル.
	/// </summary>
	private Material		mMaterial;

	/// <summary>
	/// 編集用の頂点.
	/// </summary>
	private Vertex[]		mVertices;

	/// <summary>
	/// メッシュの頂点位置.
	/// </summary>
	private Vector3[]		mPositions;

	/// <summary>
	/// メッシュの UV.
	/// </summary>
	private Vector2[]		mUVs;

	/// <summary>
	/// メッシュの頂点カラー.
	/// </summary>
	private Color[]			mColors;

	/// <summary>
	/// メッシュの三角形(頂点番号).
	/// </summary>
	private int[]			mTriangles;

	//============================================================
	// ACCESSOR
	//============================================================
	/// <summary>
	/// メッシュの形.
	/// </summary>
	public MeshType Type {
		get { return mType; }
		set { mType = value; }
	}

	/// <summary>
	/// 輪の形.
	/// </summary>
	public CircleParameter Circle {
		get { return mCircle; }
		set { mCircle = value; }
	}

	/// <summary>
	/// マテリアル.
	/// </summary>
	public Material Material {
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	/// <summary>
	/// 編集用の頂点を取得する. 書き換えたら UpdateMesh を呼ぶ.
	/// </summary>
	/// <returns>頂点の配列そのもの</returns>
	public Vertex[] GetVertices() {
		return mVertices;
	}

	//============================================================
	// GLOBAL METHODS
	//============================================================
	/// <summary>
	/// 指定オブジェクトの子にカスタムメッシュを作る.
	/// </summary>
	/// <param name="iObject">親</param>
	/// <returns></returns>
	public static EL_CustomMesh CreateCustomMesh(GameObject iObject) {
		GameObject	aObject		= new GameObject("EL_CustomMesh");
		Transform	aTransform	= aObject.transform;
		aTransform.parent			= iObject.transform;
		aTransform.localPosition	= Vector3.zero;
		aTransform.localRotation	= Quaternion.identity;
		aTransform.localScale		= Vector3.one;
		aObject.layer				= iObject.layer;
		return aObject.AddComponent<EL_CustomMesh>();
	}

	/// <summary>
	/// 今の形で頂点を作り直す.
	/// </summary>
	public void Create() {
		switch(mType) {
		case MeshType.CIRCLE: {
			CreateCircle();
		}break;
		}

		UpdateMesh();
	}

	/// <summary>
	/// 編集した頂点をメッシュに反映する.
	/// </summary>
	public void UpdateMesh() {
		for(int aIndex = 0; aIndex < mVertices.Length; ++aIndex) {
			mPositions[aIndex]	= mVertices[aIndex].Position;
			mUVs[aIndex]		= mVertices[aIndex].UV;
			mColors[aIndex]		= mVertices[aIndex].Color;
		}
	}

	//============================================================
	// PRIVATE METHODS
	//============================================================
	/// <summary>
	/// 輪を作る.
	/// 頂点は真上から時計回りに (内側, 外側) の順で (DivideCount + 1) * 2 個.
	/// UV は x が周に沿って 0 → 1、y が内側 0 / 外側 1.
	/// </summary>
	private void CreateCircle() {
		int aDivideCount = mCircle.DivideCount;

		mVertices	= new Vertex[(aDivideCount + 1) * 2];
		mPositions	= new Vector3[mVertices.Length];
		mUVs		= new Vector2[mVertices.Length];
		mColors		= new Color[mVertices.Length];
		mTriangles	= new int[aDivideCount * 6];

		for(int aIndex = 0; aIndex <= aDivideCount; ++aIndex) {
			float	aRate		= (float)aIndex / aDivideCount;
			float	aRadian		= aRate * Mathf.PI * 2.0f;
			Vector3	aDirection	= new Vector3(Mathf.Sin(aRadian), Mathf.Cos(aRadian), 0.0f);

			mVertices[aIndex * 2].Position		= aDirection * mCircle.InnerRadius;
			mVertices[aIndex * 2].UV			= new Vector2(aRate, 0.0f);
			mVertices[aIndex * 2].Color			= Color.white;
			mVertices[aIndex * 2 + 1].Position	= aDirection * mCircle.OuterRadius;
			mVertices[aIndex * 2 + 1].UV		= new Vector2(aRate, 1.0f);
			mVertices[aIndex * 2 + 1].Color		= Color.white;
		}

		for(int aIndex = 0; aIndex < aDivideCount; ++aIndex) {
			int aVertex = aIndex * 2;
			mTriangles[aIndex * 6 + 0] = aVertex;
			mTriangles[aIndex * 6 + 1] = aVertex + 1;
			mTriangles[aIndex * 6 + 2] = aVertex + 2;
			mTriangles[aIndex * 6 + 3] = aVertex + 1;
			mTriangles[aIndex * 6 + 4] = aVertex + 3;
			mTriangles[aIndex * 6 + 5] = aVertex + 2;
		}
	}
}
