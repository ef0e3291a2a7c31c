using System;

public class Localize
{
	/// <summary>
	/// 現在設定されている言語を返します.
	/// </summary>
	/// <returns>この<see cref="Localize"/>言語</returns>
	public static Language GetLanguage()
	{
		return sLanguage;
	}
	
	/// <summary>
	/// 言語を設定します.
	/// </summary>
	/// <param name='iLanguage'>
	/// i language.
	/// </param>
	public static void SetLanguage(string iLanguage)
	{
		// Enum.Parse is case-sensitive and throws for a name that is not a member.
		SetLanguage((Language)Enum.Parse(typeof(Language), iLanguage));
	}
	public static void SetLanguage(Language iLanguage)
	{
		sLanguage = iLanguage;
		// Every UI is refreshed right after the switch so shown strings follow the new language.
		UI_Manager.UpdateStatusAll();
	}
	/// <summary>
	/// 現在の言語情報を格納しています.
	/// 通常はデフォルトの言語にに初期化されます.
	/// </summary>
	private static Language sLanguage = 0;
	
	[Serializable]
	public class String
	{
		
		/// <summary>
		/// 現在の言語にて取得.
		/// </summary>
		public string Get()
		{
			string tValue = null;
			
			// MAX and any other value leave tValue null.
			switch(Localize.GetLanguage()){
			case(Localize.Language.JAPANESE):
				tValue = Japanese;
				break;
			case(Localize.Language.ENGLISH):
				tValue = English;
				break;
			}
			
			return (tValue);
		}
		
		/// <summary>
		/// 現在の言語の文字列を返します.
		/// </summary>
		/// <returns>現在の言語の文字列</returns>
		public override string ToString()
		{
			return (Get());
		}
		
		/// <summary>
		/// 言語別の文字情報を受け取り、現在の言語に応じた文字列を返します.
		/// </summary>
		/// <param name='iValue'>
		/// 文字列情報.
		/// </param>
		public static implicit operator string(Localize.String iValue)
		{
			// A null Localize.String throws here rather than converting to null.
			return (iValue.Get());
		}
		
		public string Japanese;
		public string English;
	}
	
    public enum Language
    {
        JAPANESE = 0,
        ENGLISH,
		
		/// <summary>
		/// Marks the count of languages and is not a selectable language.
		/// </summary>
		MAX,
    }
}
