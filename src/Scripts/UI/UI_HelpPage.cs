/*==========================================================================================

  File:UI_HelpPage.cs
  Summary: ヘルプのページ
  Date : 2013/9/3

==========================================================================================*/
using UnityEngine;
/*****************************************************************************************
 * ヘルプのページ
 *****************************************************************************************/
public class UI_HelpPage : MonoBehaviour
{
	/// <summary>
	/// For example, ID 3 and index 1 give "HelpImages/Image_003_001".
	/// </summary>
	const string HELP_IMAGE_FORMAT = "HelpImages/Image_{0:000}_{1:000}";	//>	イメージのリソースフォーマット
	public SpriteText Description;					//>	説明
	public Transform ImageLocator;					//>	イメージ

/*****************************************************************************************
 * 起動
 * iHelp : ヘルプ
 * iIndex : インデックス
 *****************************************************************************************/
public void SetUp(Help iHelp, int iIndex)
{
	//	イメージ削除
	foreach(Transform child in ImageLocator)
	Destroy(child.gameObject);
	
	// A null help clears the text and leaves no image. Otherwise iIndex must be a valid index into
	// iHelp.Pages.
	if (iHelp == null)
	{
		Description.Text = string.Empty;
		return;
	}
	
	//	説明表示
	Description.Text = iHelp.Pages[iIndex].Description;
	
	//	イメージ設定
	string ImagePath = string.Format(HELP_IMAGE_FORMAT, iHelp.ID, iIndex);
	// Non-Japanese languages append "_" and the language's enum name to the path.
	if (Localize.GetLanguage() != Localize.Language.JAPANESE)
		ImagePath += "_" + Localize.GetLanguage();
	
	// The resource must exist, since its localScale is read two lines below.
	Transform image = (Transform)Resources.Load(ImagePath, typeof(Transform));
	Transform obj   = SceneManager.Instantiate<Transform>(image, ImageLocator);
	// The instance takes the prefab's own scale.
	obj.localScale  = image.localScale;
	image = null;
}
}
