/*
 * Fills the fixed material slots from a build recipe. Each slot with a material shows the item and
 * its required count, in grey when enough is owned and dark red otherwise; any extra slot is
 * hidden.
 */
using UnityEngine;

public class UI_Materials : MonoBehaviour
{
	[SerializeField] public UI_Item[] Materials;

	public void SetMaterials(BuildMaterial[] iMaterials)
	{
		for(int i = 0; i < Materials.Length; i++)
		{
			BuildMaterial lMaterial = ((iMaterials != null) && (i < iMaterials.Length)) ? iMaterials[i] : null;
			if(lMaterial != null)
			{
				Materials[i].SetEnabled(true);
				Materials[i].SetItem(lMaterial.ID);
				Materials[i].SetCount(lMaterial.Count);

				Color lColor = Color.gray;
				int lPossessCount = Items.GetItem(lMaterial.ID).GetPossessCount();
				if(lPossessCount < lMaterial.Count)
				{
					// Halving red also halves its alpha, so alpha is set back to full.
					lColor = Color.red * 0.5f;
					lColor.a = 1;
				}
				Materials[i].SetCountColor(lColor);
			}
			else
			{
				Materials[i].SetEnabled(false);
			}
		}
	}
}
