/*
 * Recolors every SpriteText, UIButton and Renderer under this object, inactive ones included, by
 * passing each one's current color through a function; the public methods differ only in which
 * channels that function keeps.
 */
using UnityEngine;

/// <summary>
/// 配下の EZ GUI の文字・スプライトとレンダラーの色をまとめて変える.
/// </summary>
public class UI_Color : MonoBehaviour
{
	//--------------------------------
	// Public Methods
	//--------------------------------
	public void SetAlpha( float iAlpha )
	{
		this.Apply( theColor => new Color( theColor.r, theColor.g, theColor.b, iAlpha ) );
	}

	/// <summary>
	/// アルファ値はそのままで色を変える.
	/// </summary>
	public void SetRGB( Color iColor )
	{
		this.Apply( theColor => new Color( iColor.r, iColor.g, iColor.b, theColor.a ) );
	}

	public void SetColor( Color iColor )
	{
		this.Apply( theColor => iColor );
	}

	//--------------------------------
	// Private Methods
	//--------------------------------
	private void Apply( System.Func<Color, Color> iChange )
	{
		foreach ( SpriteText theText in this.GetComponentsInChildren<SpriteText>( true ) )
		{
			theText.SetColor( iChange( theText.color ) );
		}
		foreach ( UIButton theButton in this.GetComponentsInChildren<UIButton>( true ) )
		{
			theButton.SetColor( iChange( theButton.Color ) );
		}
		foreach ( Renderer theRenderer in this.GetComponentsInChildren<Renderer>( true ) )
		{
			// Reading Renderer.material gives this renderer its own material instance, so other
			// objects sharing the material keep their color.
			theRenderer.material.color = iChange( theRenderer.material.color );
		}
	}
}
