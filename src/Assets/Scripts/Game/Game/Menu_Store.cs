/*
 * Runs the in-game store menu: a product or Restore button press is checked against the purchase
 * state and, if allowed, opens a yes/no dialog while recording what is pending in
 * mRequestProductID or mRestoreRequest. OnDialogFinish then acts on that pending request and
 * clears it, so only one confirmation is in flight at a time. BringIn clears both pending flags,
 * fills the product slots and fades the menu in, and Terminate fades it out. Both fades drive
 * OnUpdateAlpha through iTween.
 */
using UnityEngine;
using System.Collections;

public class Menu_Store : ELEZ_Menu
{
  private const string PRODUCT_PREFIX = "Product_";
  
  public GameObject RestoreUI;
  public UI_Product[] ProductArray;
  
  private string mRequestProductID;
  private bool mRestoreRequest;
  
  public override bool OnButtonPressed(ELEZ_ButtonAction iButton)
  {
    if (SceneManager.IsChangeScene())
    {
      return false;
    }
    
    if (!IsEnable())
    {
      return false;
    }
    
    // A pressed product always returns true, even when a request is already pending and the press
    // is ignored.
    if (iButton.IsParameter<Product>())
    {
      Product product = iButton.GetParameter<Product>();
      if (product != null)
      {
        if (!Products.IsPurchase())
        {
          UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_PurchaseLimited"));
        }
        else if (Products.IsPurchaseProcess())
        {
          UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_PurchaseProcess"));
        }
        else if (mRequestProductID == null)
        {
          // The held souls are capped at 999999999. For example, with 999999000 held, the headroom
          // is 999, so a 5000-soul product is refused.
          if (product.Type == ProductType.SOUL && 999999999 - Player.GetMyself().GetSoul() < product.Count)
          {
            UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_TooManyPocket"));
          }
          else if (product.Type == ProductType.RELEASE_AD && Game.IsReleaseAd())
          {
            UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_AlreadyPurchased"));
          }
          else
          {
            UI_Manager.BootCommonDialogYesNo(gameObject, GameStrings.GetString("Store_PurchaseQuestion", product.Name));
            // Set after the dialog is booted. While it is non-null, further product presses do
            // nothing until OnDialogFinish clears it.
            mRequestProductID = product.ID;
          }
        }
      }
      
      return true;
    }
    else if (iButton.name == "Restore")
    {
      if (!Products.IsPurchase())
      {
        UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_PurchaseLimited"));
      }
      else if (Products.IsPurchaseProcess())
      {
        UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("Store_PurchaseProcess"));
      }
      else
      {
        UI_Manager.BootCommonDialogYesNo(gameObject, GameStrings.GetString("Store_RestoreQuestion"));
        mRestoreRequest = true;
      }
      return true;
    }
    
    return base.OnButtonPressed(iButton);
  }
  
  public override void Terminate()
  {
    base.Terminate();
    
    // Fades the menu's alpha from 1 to 0 over 0.3 s. iTween calls OnUpdateAlpha by name on each
    // step.
    Hashtable hashTable = iTween.Hash();
    hashTable.Add("from", 1.0f);
    hashTable.Add("to", 0.0f);
    hashTable.Add("time", 0.3f);
    hashTable.Add("easetype", iTween.EaseType.linear);
    hashTable.Add("onupdate", "OnUpdateAlpha");
    iTween.ValueTo(gameObject, hashTable);
  }
  
  protected override void BringIn(GameObject iResumeObject)
  {
    base.BringIn(iResumeObject);
    
    // Drops any request left over from a previous visit, so a stale dialog result cannot trigger a
    // purchase.
    mRequestProductID = null;
    mRestoreRequest = false;
    
    // Slot i shows product i, so GetProducts must return at least ProductArray.Length entries.
    Product[] products = Products.GetProducts();
    for (int i = 0; i < ProductArray.Length; i++)
    {
      ProductArray[i].SetUp(products[i]);
    }
    
    UpdateStatus();
    
    Hashtable hashTable = iTween.Hash();
    hashTable.Add("from", 0.0f);
    hashTable.Add("to", 1.0f);
    hashTable.Add("time", 0.3f);
    hashTable.Add("easetype", iTween.EaseType.linear);
    hashTable.Add("onupdate", "OnUpdateAlpha");
    iTween.ValueTo(gameObject, hashTable);
  }
  
  protected override void Awake()
  {
    base.Awake();
    
    mRequestProductID = null;
  }
  
  protected override void Start()
  {
    base.Start();
    
    OnUpdateAlpha(0.0f);
  }
  
  private void UpdateStatus()
  {
    RestoreUI.SetActiveRecursively(false);
    
    foreach (UI_Product product in ProductArray)
    {
      product.UpdateStatus();
    }
  }
  
  #region Callback
  private void OnDialogFinish(ELEZ_Dialog iDialog)
  {
    // Restore is checked first. The OK-only dialogs leave both pending states unset and fall
    // through with no effect.
    if (mRestoreRequest)
    {
      if (iDialog.GetResult() == UI_Manager.DIALOG_YES)
      {
        EL_PurchaseManager.RestoreTransactions();
      }
      mRestoreRequest = false;
    }
    else if (mRequestProductID != null)
    {
      if (iDialog.GetResult() == UI_Manager.DIALOG_YES)
      {
        Products.RequestPurchase(mRequestProductID);
      }
      // Cleared whatever the answer, so a No lets the player pick another product.
      mRequestProductID = null;
    }
  }
  
  private void OnUpdateAlpha(float iAlpha)
  {
    UI_Color uiColor = GetComponent<UI_Color>();
    uiColor.SetAlpha(iAlpha);
  }
  #endregion
}
