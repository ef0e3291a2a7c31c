/*==========================================================================================

  File:UI_Area.cs
  Summary: UIエリア判定
  Date : 2013/8/30

==========================================================================================*/
using UnityEngine;
/*****************************************************************************************
 * UIエリア判定
 *****************************************************************************************/
public class UI_Area : MonoBehaviour
{
    //-------------------------------------------------------------
    /* 列挙型 */

    public enum OriginTypeX
    {
        /// <summary>
        /// Horizontal anchor: whether the object's position marks the left edge, the middle or the
        /// right edge of the area.
        /// </summary>
        LEFT,
        CENTER,
        RIGHT,
    }
    /// <summary>
    /// Vertical anchor: whether the object's position marks the top, the middle or the bottom of
    /// the area.
    /// </summary>
    public enum OriginTypeY
    {
        TOP,
        CENTER,
        BOTTOM,
    }

    //-------------------------------------------------------------
    /* 構造体 */

    private struct ScreenArea
    {
        /// <summary>
        /// Edges in screen pixels with y growing upward, so Top is larger than Bottom for a
        /// non-empty area.
        /// </summary>
        public float Left, Top ;
        public float Right, Bottom ;	//>スクリーン座標
    }

    //-------------------------------------------------------------
    /* 公開変数 */

	public OriginTypeX	OriginX;
	public OriginTypeY	OriginY;
	/// <summary>
	/// Width and height in base-resolution units, multiplied by the transform's local scale before
	/// use.
	/// </summary>
	public Vector2		Size;

/*****************************************************************************************
 * エリア判定関数
 * iPoint	:座標
 * return	:エリア判定
 *****************************************************************************************/
public bool IsArea(Vector2 iPoint)
{
    // Bounds are rebuilt on every call, so changes to position, scale or screen size apply at
    // once. Every edge test is inclusive: a point exactly on an edge counts as inside.
    ScreenArea area = GetScreenArea();

    if (iPoint.x < area.Left)	{ return false; }
    if (iPoint.x > area.Right)	{ return false; }
    // Top is the upper y bound because screen y grows upward here.
    if (iPoint.y > area.Top)	{ return false; }
    if (iPoint.y < area.Bottom)	{ return false; }

    return true;
}

/*****************************************************************************************
* スクリーンエリア
 * return : スクリーンエリア
 *****************************************************************************************/
private ScreenArea GetScreenArea()
{
    // 必要な情報の取得
    Transform tr = transform;
    // The world position is read as base-resolution units centred on the origin, then scaled to
    // the real screen.
    Vector2 basedReso = UI_Manager.BASED_RESOLUTION;
    Vector3 position = tr.position;
    Vector2 scale = tr.localScale;
    
	// スケール値を整える
	scale.x *= Size.x * (Screen.width / basedReso.x);
	// Width and height go from base units to pixels by the screen-to-base ratio. For example,
	// Size.x 100 with local scale 1, a base width of 960 and a 1920-pixel screen gives 200 pixels.
	scale.y *= Size.y * (Screen.height / basedReso.y);
    
	// スクリーン座標に変換
    ScreenArea area;
    // Moves x from a centred origin to a left-edge origin and then scales to pixels. For example,
    // x = 0 with base width 960 on a 1920-pixel screen gives (0 + 480) * 2 = 960, the middle of
    // the screen.
    area.Left	= (position.x + basedReso.x * 0.5f) * (Screen.width / basedReso.x);
    area.Top	= (position.y + basedReso.y * 0.5f) * (Screen.height / basedReso.y);

	// 原点を整える
    switch (OriginX)
    {
        case OriginTypeX.LEFT:
            area.Left -= scale.x * 0.0f;
            break;
        case OriginTypeX.CENTER:
            // CENTER moves the left edge back by half the width, so the area straddles the
            // position.
            area.Left -= scale.x * 0.5f;
            break;
        case OriginTypeX.RIGHT:
            area.Left -= scale.x * 1.0f;
            break;
    }
    switch (OriginY)
    {
        case OriginTypeY.TOP:
            area.Top += scale.y * 0.0f;
            break;
        case OriginTypeY.CENTER:
            // Raising Top by half the height centres the area vertically. BOTTOM raises it by the
            // full height, so the area sits above the point.
            area.Top += scale.y * 0.5f;
            break;
        case OriginTypeY.BOTTOM:
            area.Top += scale.y * 1.0f;
            break;
    }
    // Right and Bottom are derived only after anchoring, so the rectangle always has width scale.x
    // and height scale.y.
    area.Right	= area.Left + scale.x;
    area.Bottom = area.Top - scale.y;
    
	return area;
}
}
