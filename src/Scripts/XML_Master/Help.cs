/*
 * Serializable help entry read from XML: an ID key, a localized name and localized page
 * descriptions.
 */
using System;

using UnityEngine;

[Serializable]
public class Help : EL_IDMapValue<int>
{
/*
 * 変数宣言
 */
// XML_DATAタグ
	public int			ID;
	public Localize.String  Name;
    public Page[]               Pages;

/*
 * 構造体定義
 */
    [Serializable]
    public class Page
    {
        public Localize.String Description;
    }

/*
 * 関数定義
 */
	public int		GetID	()	{ return( ID ); }
}
