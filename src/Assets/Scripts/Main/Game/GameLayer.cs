/// <summary>
/// メニューに表示するモデルのレイヤー.
/// </summary>
public static class GameLayer
{
	public const int MENU_MODEL = 27;
}

/// <summary>
/// ステータス画面のモデルのレイヤー.
/// </summary>
public enum Layer
{
	LAYER_STATUS = GameLayer.MENU_MODEL,
}
