/*
 * Draws a string as one prefab per character, loaded from Resources at ResourcePath followed by
 * "/" and the character. Each glyph is instanced under its own locator. Slots are filled from the
 * end of the string, so slot 0 holds the last character. Capacity equals the number of locators,
 * and extra characters are dropped with a warning. The colour of the previous first glyph carries
 * over to the new text.
 */
using UnityEngine;

public class UI_String : MonoBehaviour {
	//----- params -----

	public Origin StringOrigin;
	public bool IsAutoPosition;
	public string ResourcePath;
	public Transform[] Locators;

	//----- field -----

	private int mCharacterCount;
	private Color mColor;
	private Transform[] mCharacters;
	private float[] mWidths;
	private string mString;
	private float mWidth;

	//----- method -----

	public void Clear() {
		// Destroys the instances and resets widths and text, so setting the same text afterwards
		// rebuilds it.
		for(int i = 0; i < mCharacterCount; i++) {
			if(mCharacters[i] != null) {
				Destroy(mCharacters[i].gameObject);
				mCharacters[i] = null;
			}
			mWidths[i] = 0;
		}
		mString = null;
		mWidth = 0;
	}

	public void SetString(string iString) {
		if(iString == mString) {
			return;
		}
		// The colour is read before Clear destroys the old glyph; gray is used when there is none.
		mColor = mCharacters[0] != null ? mCharacters[0].GetComponent<UIButton>().Color : Color.gray;
		Clear();
		mString = iString;
		if(mString == null) {
			return;
		}
		int aLength = iString.Length;
		for(var i = 0; i < aLength; i++) {
			if(i >= mCharacterCount) {
				Debug.LogWarning("UIString[" + ResourcePath + "]: string length is overflow.");
				break;
			}
			// The characters are taken in reverse. For "42", slot 0 gets '2' and slot 1 gets '4'.
			var aCharacter = iString[aLength - 1 - i];
			var aPath = ResourcePath + "/" + aCharacter;
			// Until the second loop this slot holds the loaded prefab, not an instance.
			mCharacters[i] = (Transform)Resources.Load(aPath, typeof(Transform));
			var aButton = mCharacters[i] != null ? mCharacters[i].GetComponent<UIButton>() : null;
			// A missing glyph leaves its slot empty with width 0, so no space is reserved for it.
			if(mCharacters[i] == null || aButton == null) {
				Debug.LogWarning("UIString[" + ResourcePath + "]: character \"" + aCharacter + "\" is not found.");
				mCharacters[i] = null;
			}
			else {
				aButton.SetColor(mColor);
				mWidths[i] = aButton.width;
				mWidth += mWidths[i];
			}
		}
		Vector3 aLocalPosition = Vector3.zero;
		// Glyphs are placed right to left from a start x. With widths 10 (slot 0) and 20 (slot 1),
		// LEFT starts at 30 and centres them at 25 and 10. CENTER starts at 15, and RIGHT starts
		// at 0, giving -5 and -20.
		switch(StringOrigin) {
		case Origin.LEFT:
			aLocalPosition.x += mWidth;
			break;
		case Origin.CENTER:
			aLocalPosition.x += mWidth * 0.5f;
			break;
		case Origin.RIGHT:
			break;
		}
		for(int i = 0; i < mCharacterCount; i++) {
			if(mCharacters[i] == null) {
				continue;
			}
			Vector3 aLocPos = aLocalPosition;
			aLocPos.x -= mWidths[i] * 0.5f;
			var aObject = (Transform)GameObject.Instantiate(mCharacters[i]);
			aObject.parent = Locators[i];
			// Without IsAutoPosition each glyph sits at its locator's origin.
			aObject.localPosition = IsAutoPosition ? aLocPos : Vector3.zero;
			aObject.localRotation = Quaternion.identity;
			// Reparenting keeps world scale, so the prefab's local scale is reapplied here.
			aObject.localScale = mCharacters[i].localScale;
			mCharacters[i] = aObject;
			aLocalPosition.x -= mWidths[i];
		}
	}

	//----- callback -----

	void Awake() {
		mCharacterCount = Locators.Length;
		mColor = Color.gray;
		mCharacters = new Transform[mCharacterCount];
		mWidths = new float[mCharacterCount];
		mString = null;
		mWidth = 0;
	}

	//----- sub class -----

	public enum Origin {
		LEFT,
		CENTER,
		RIGHT,
	}
}
