/// <summary>
/// JNI の型シグネチャを作る.
/// </summary>
public static class EL_JNISignature {
	//============================================================
	// GLOBAL METHODS
	//============================================================
	/// <summary>
	/// クラスのシグネチャ.
	/// </summary>
	/// <param name="iClassPath">クラスのパス("com/x/Y")</param>
	/// <returns>"Lcom/x/Y;"</returns>
	public static string Class(string iClassPath) {
		return "L" + iClassPath + ";";
	}

	/// <summary>
	/// 関数のシグネチャ.
	/// </summary>
	/// <param name="iReturn">戻り値のシグネチャ</param>
	/// <param name="iParameters">引数のシグネチャ</param>
	/// <returns>"(引数…)戻り値"</returns>
	public static string Function(string iReturn, params string[] iParameters) {
		return "(" + string.Concat(iParameters) + ")" + iReturn;
	}
}
