/*
 * Shows one stage level as a "stage-level" label with 1-based numbers, plus a locked marker and a
 * gold, silver or bronze medal. With no level set, the label is emptied and every marker is
 * hidden.
 */
using UnityEngine;

public class UI_StageLevel : ELEZ_ButtonGroup {
	//----- params -----

	public UI_String Label;

	public GameObject Locked;
	public GameObject Gold;
	public GameObject Silver;
	public GameObject Bronze;

	//----- field -----

	private Stage.Level mLevel;

	//----- accessor -----

	public void SetUp(Stage.Level iLevel) {
		SetUp();
		// Storing the level does not refresh the display; UpdateStatus must be called afterwards.
		mLevel = iLevel;
	}

	//----- callback -----

	protected override void Awake() {
		base.Awake();
		mLevel = null;
	}

	//----- private -----

	public void UpdateStatus() {
		if(mLevel != null) {
			// Indices are 0-based, so stage Index 0 with level Index 2 shows "1-3".
			Label.SetString(string.Format("{0}-{1}", mLevel.Stage.Index + 1, mLevel.Index + 1));
			var aRank = mLevel.GetClearRank();
			// The rank is compared with each medal in turn, so at most one medal is active.
			Locked.SetActiveRecursively(!mLevel.IsUnlocked());
			Gold.SetActiveRecursively(aRank == ClearRank.GOLD);
			Silver.SetActiveRecursively(aRank == ClearRank.SILVER);
			Bronze.SetActiveRecursively(aRank == ClearRank.BRONZE);
		}
		else {
			Label.SetString(string.Empty);
			Locked.SetActiveRecursively(false);
			Gold.SetActiveRecursively(false);
			Silver.SetActiveRecursively(false);
			Bronze.SetActiveRecursively(false);
		}
	}
}
