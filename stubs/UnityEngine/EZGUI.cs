// Stand-in for EZ GUI (Above and Beyond Software): SpriteText, UIButton with its tap entry, UIManager with its UI cameras,
// and drag and drop of draggable buttons by touch (OnEZDragDrop messages).
using UnityEngine;

//============================================================
// Text
//============================================================
/// A line of text; only its string, size, colour and hidden state are kept (nothing is drawn).
public class SpriteText : MonoBehaviour
{
	/// Height of a character in world units; a character is half as wide.
	public float characterSize = 1.0f;
	public Color color = Color.white;
	private string mText = string.Empty;
	private bool mIsHidden;

	public string Text { get { return mText; } set { mText = value ?? string.Empty; } }

	/// Width of the longest line.
	public float TotalWidth
	{
		get
		{
			int lLength = 0;
			foreach(string lLine in mText.Split('\n')) { lLength = Mathf.Max(lLength, lLine.Length); }
			// Text "ab\ncdef" with characterSize 2 gives 4 × 2 × 0.5 = 4; EZ GUI measures each
			// glyph from the font instead.
			return lLength * characterSize * 0.5f;
		}
	}

	public void SetColor(Color c) { color = c; }
	public void Hide(bool tf) { mIsHidden = tf; }
	public bool IsHidden() { return mIsHidden; }
}

//============================================================
// Controls
//============================================================
public delegate void EZValueChangedDelegate(IUIObject obj);

/// A control that can be dragged and dropped.
public interface IUIObject
{
	GameObject DropTarget { get; }
	bool DropHandled { get; set; }
}

/// A button the player taps; Tap is the one entry the host calls, and it calls the registered delegates.
public class UIButton : MonoBehaviour, IUIObject
{
	private float mWidth;
	private Color mColor = Color.white;
	private Rect mUVs = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
	private bool mIsDraggable;
	private bool mIsControlEnabled = true;
	[System.NonSerialized] private EZValueChangedDelegate mValueChanged;
	[System.NonSerialized] private GameObject mDropTarget;
	[System.NonSerialized] private bool mIsDropHandled;

	public float width { get { return mWidth; } set { mWidth = value; } }
	public Color Color { get { return mColor; } }
	public bool IsDraggable { get { return mIsDraggable; } set { mIsDraggable = value; } }
	/// A disabled control ignores taps and drags.
	public bool controlIsEnabled { get { return mIsControlEnabled; } set { mIsControlEnabled = value; } }
	public GameObject DropTarget { get { return mDropTarget; } internal set { mDropTarget = value; } }
	public bool DropHandled { get { return mIsDropHandled; } set { mIsDropHandled = value; } }

	public void SetColor(Color c) { mColor = c; }
	public Rect GetUVs() { return mUVs; }

	public void AddValueChangedDelegate(EZValueChangedDelegate del) { mValueChanged += del; }
	public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { mValueChanged -= del; }

	/// The player taps the button: an enabled control on an active object calls its delegates.
	public bool Tap()
	{
		if(this == null || !mIsControlEnabled || !gameObject.activeInHierarchy) { return false; }
		try
		{
			if(mValueChanged != null) { mValueChanged(this); }
		}
		catch(System.Exception lException)
		{
			Engine.ReportException(lException);
		}
		return true;
	}
}

//============================================================
// Drag and drop
//============================================================
public enum EZDragDropEvent
{
	START,
	DRAGGING,
	DROP,
	DROPPING,
	DROPPED,
	CANCELED,
	DRAG_OVER,
}

public struct EZDragDropParams
{
	public EZDragDropEvent evt;
	public IUIObject dragObj;
	/// The world point under the finger, at the dragged object's depth.
	public Vector3 dragPos;

	public EZDragDropParams(EZDragDropEvent iEvent, IUIObject iObject, Vector3 iPosition)
	{
		evt = iEvent;
		dragObj = iObject;
		dragPos = iPosition;
	}
}

//============================================================
// Manager
//============================================================
[System.Serializable]
public class EZCameraSettings
{
	public Camera camera;
	/// Layers that the camera's touches hit.
	public int mask = -1;
}

/// The scene's UI manager: its UI cameras, and drag and drop of draggable buttons by touch.
public class UIManager : MonoBehaviour
{
	private static UIManager sInstance;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
	[System.NonSerialized] private UIButton mDragged;
	[System.NonSerialized] private int mDragFingerId;
	[System.NonSerialized] private Vector3 mDragOffset;

	public static UIManager instance { get { return sInstance; } }

	private void Awake()
	{
		if(sInstance == null) { sInstance = this; }
	}

	private void OnDestroy()
	{
		if(sInstance == this) { sInstance = null; }
	}

	/// A touch that begins on a draggable button drags it until the touch ends.
	private void Update()
	{
		if(uiCameras.Length == 0 || uiCameras[0].camera == null) { return; }
		Camera lCamera = uiCameras[0].camera;
		foreach(Touch lTouch in Input.touches)
		{
			if(mDragged == null)
			{
				if(lTouch.phase == TouchPhase.Began) { BeginDrag(lCamera, lTouch); }
				continue;
			}
			if(lTouch.fingerId != mDragFingerId) { continue; }
			if(lTouch.phase == TouchPhase.Moved)
			{
				Vector3 lPoint = PointAtDepth(lCamera, lTouch.position, mDragged.transform.position);
				mDragged.transform.position = lPoint + mDragOffset;
				Send(mDragged, EZDragDropEvent.DRAGGING, lPoint);
			}
			else if(lTouch.phase == TouchPhase.Ended || lTouch.phase == TouchPhase.Canceled)
			{
				Drop(lCamera, lTouch);
			}
		}
	}

	private void BeginDrag(Camera iCamera, Touch iTouch)
	{
		RaycastHit lHit;
		if(!Physics.Raycast(iCamera.ScreenPointToRay(iTouch.position), out lHit, float.PositiveInfinity, uiCameras[0].mask)) { return; }
		UIButton lButton = lHit.collider.GetComponent<UIButton>();
		if(lButton == null || !lButton.IsDraggable || !lButton.controlIsEnabled) { return; }
		Vector3 lPoint = PointAtDepth(iCamera, iTouch.position, lButton.transform.position);
		mDragged = lButton;
		mDragFingerId = iTouch.fingerId;
		mDragOffset = lButton.transform.position - lPoint;
		lButton.DropTarget = null;
		lButton.DropHandled = false;
		Send(lButton, EZDragDropEvent.START, lPoint);
	}

	/// Drops on the nearest collider under the finger other than the dragged object's own; CANCELED if nobody handles it.
	private void Drop(Camera iCamera, Touch iTouch)
	{
		UIButton lButton = mDragged;
		mDragged = null;
		Vector3 lPoint = PointAtDepth(iCamera, iTouch.position, lButton.transform.position);
		Collider[] lOwn = lButton.GetComponentsInChildren<Collider>();
		bool[] lWasEnabled = new bool[lOwn.Length];
		for(int i = 0; i < lOwn.Length; i++) { lWasEnabled[i] = lOwn[i].enabled; lOwn[i].enabled = false; }
		RaycastHit lHit;
		bool lIsHit = Physics.Raycast(iCamera.ScreenPointToRay(iTouch.position), out lHit, float.PositiveInfinity, uiCameras[0].mask);
		for(int i = 0; i < lOwn.Length; i++) { lOwn[i].enabled = lWasEnabled[i]; }
		lButton.DropTarget = lIsHit ? lHit.collider.gameObject : null;
		Send(lButton, EZDragDropEvent.DROPPED, lPoint);
		if(!lButton.DropHandled) { Send(lButton, EZDragDropEvent.CANCELED, lPoint); }
	}

	/// The world point under a screen point, in the camera-facing plane through iDepthPoint.
	private static Vector3 PointAtDepth(Camera iCamera, Vector2 iScreen, Vector3 iDepthPoint)
	{
		Ray lRay = iCamera.ScreenPointToRay(iScreen);
		Vector3 lForward = iCamera.transform.forward;
		return lRay.GetPoint(Vector3.Dot(iDepthPoint - lRay.origin, lForward) / Vector3.Dot(lRay.direction, lForward));
	}

	private static void Send(UIButton iButton, EZDragDropEvent iEvent, Vector3 iPoint)
	{
		iButton.gameObject.SendMessage("OnEZDragDrop", new EZDragDropParams(iEvent, iButton, iPoint), SendMessageOptions.DontRequireReceiver);
	}
}
