/*==========================================================================================

  File:UITween_StageSelect.cs
  Summary: UIアニメーションデータ
  Date : 2013/7/4

==========================================================================================*/
using UnityEngine;
using System.Collections;

/*****************************************************************************************
 * UIアニメーションデータ
 *****************************************************************************************/
public class UITween_StageSelect : ELEZ_Tween
{
   /// <summary>
   /// Handles one action ID. For "OnSwitchAction" it stops any running iTween on this object,
   /// slides the object back to its local origin over half a second, reports that length through
   /// oSeconds and returns true. Any other ID leaves oSeconds at 0 and returns false.
   /// </summary>
   protected override bool Execute(out float oSeconds, string iActionID, object iParameter)
    {
        oSeconds = 0.0f;
        bool bol = false;
        switch (iActionID)
        {
            case "OnSwitchAction":
            {
                // Stopping first keeps an earlier tween on the same object from competing with
                // this move.
                iTween.Stop(gameObject);
                Hashtable hash = iTween.Hash();
                hash.Add("position", Vector3.zero);
				hash.Add("time", 0.5f);
                hash.Add("delay", 0.0f);
                hash.Add("isLocal", true);
                hash.Add("easetype", iTween.EaseType.linear);
                iTween.MoveTo(gameObject, hash);
                bol = true ;
				// Matches the "time" entry above, so a caller waiting oSeconds waits for the whole
				// move.
				oSeconds = 0.5f;
			}
			break;
		}return bol ;
}
}
