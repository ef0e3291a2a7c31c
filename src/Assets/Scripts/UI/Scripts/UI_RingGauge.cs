/*
 * Draws a gauge as a circle mesh built in Awake, with an optional background circle, and shows a
 * value by rewriting the gauge's vertex UVs rather than its geometry. SetValue needs the mesh that
 * Awake creates. SetUV takes effect at the next SetValue.
 */
using UnityEngine;

public class UI_RingGauge : MonoBehaviour
{
	// If there is a private field which is a value,
	//   it is the default value that is loaded
	public Material                   GaugeMaterial   = null;
	public EL_CustomMesh.CircleParameter GaugeCircle  = default( EL_CustomMesh.CircleParameter );

	public Color                      VertexColor     = Color.gray;

	public bool                       IsBackground  = false;
	public Material                   BackgroundMaterial  = null;
	public EL_CustomMesh.CircleParameter BackgroundCircle = default( EL_CustomMesh.CircleParameter );
	
	private EL_CustomMesh             mGaugeMesh      = null;
	private EL_CustomMesh             mBackgroundMesh = null;

	/// <summary>
	/// Sub-rectangle of the texture that the UVs are mapped into; Awake sets it to the whole
	/// texture.
	/// </summary>
	private Rect                      mUV = Rect.zero;

	//--------------------------------
	// Public Methods
	//--------------------------------
	public void SetUV( Rect iUV )
	{
		this.mUV = iUV;
	}

	public void SetValue( float iValue )
	{
		this.UpdateUV( iValue );
	}

	//--------------------------------
	// Built-in Methods
	//--------------------------------
	private void Awake()
	{
		this.mGaugeMesh = null;
		this.mBackgroundMesh = null;

		this.mUV.x = 0f;
		this.mUV.width = 1f;
		this.mUV.y = 0f;
		this.mUV.height = 1f;

		this.mGaugeMesh = EL_CustomMesh.CreateCustomMesh( this.gameObject );
		this.mGaugeMesh.name = "Value";
		this.mGaugeMesh.Type = EL_CustomMesh.MeshType.CIRCLE;
		this.mGaugeMesh.Material = this.GaugeMaterial;
		this.mGaugeMesh.Circle = this.GaugeCircle;
		this.mGaugeMesh.Create();

		if ( this.IsBackground )
		{
			// The gauge is offset by Vector3.back, so it does not share depth with the background.
			this.mGaugeMesh.transform.localPosition = Vector3.back;
			this.mBackgroundMesh = EL_CustomMesh.CreateCustomMesh( this.gameObject );
			this.mBackgroundMesh.name = "Background";
			this.mBackgroundMesh.Type = EL_CustomMesh.MeshType.CIRCLE;
			this.mBackgroundMesh.Material = this.BackgroundMaterial;
			this.mBackgroundMesh.Circle = this.BackgroundCircle;
			this.mBackgroundMesh.Create();
		}
	}

	//--------------------------------
	// Internal Methods
	//--------------------------------
	private void UpdateUV( float iValue )
	{
		EL_CustomMesh.Vertex[]  theVertices   = this.mGaugeMesh.GetVertices();
		int                     theDivCount   = this.mGaugeMesh.Circle.DivideCount;
		float                   theDivFloat   = theDivCount;
		// Vertices come in pairs, even ones at v 0 and odd ones at v 1, and pair k gets u = start
		// − 0.5·k/DivideCount. With DivideCount 32 and value 0.5, start is 0.75 and pair 16 gets
		// 0.5, so the value slides a half-width window across the texture.
		float                   theStartValue = 0.5f + 0.5f * iValue;

		for ( int theIndex = 0; theIndex < theVertices.Length; theIndex++ )
		{
			theVertices[ theIndex ].UV = theIndex % 2 == 0 ? Vector2.zero : Vector2.up;
			theVertices[ theIndex ].UV.x = theStartValue - 0.5f * ( ( theIndex / 2 ) / theDivFloat );
			theVertices[ theIndex ].UV.x = mUV.x + mUV.width * theVertices[ theIndex ].UV.x;
			theVertices[ theIndex ].UV.y = mUV.y + mUV.height * theVertices[ theIndex ].UV.y;
			theVertices[ theIndex ].Color = this.VertexColor;
		}

		this.mGaugeMesh.UpdateMesh();
	}
}
