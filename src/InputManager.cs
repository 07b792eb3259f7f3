/*
 * Gates game input behind a global switch and a per-transition lock, and turns NGUI events that no
 * widget handles into per-frame flags that gameplay code reads. It is a singleton set in Awake.
 * Its static wrappers return neutral values while input is disabled. LateUpdate dispatches the
 * back button and then clears the one-frame flags.
 */
using UnityEngine;

/// <remarks>
/// I hacked this a bit to enable/disable all input since the user might not desire to visit the options screen to toggle input, and input may not work on all platforms.
/// </remarks>
public class InputManager : MonoBehaviour {
	/* Could be used for the following important devices:
	 * ouya
	 * amazon fire tv
	 * samsung hub
	 * raspberry pi
	*/
	
	private static InputManager _instance;
	
	/// <summary>
	/// Global switch, also mirrored into NGUI's ignoreAllEvents; the static Input wrappers check
	/// only this one.
	/// </summary>
	private static bool _allowInput = true;
	/// <summary>
	/// Transition lock; only InputEnabled reads it.
	/// </summary>
	private static bool _allowInputThisFrame = true;
	
	//UICamera input vars
	private bool mHovering = false;
	private bool mPressed = false;
	private bool mTouching = false;
	private bool mClicked = false;
	private bool mDoubleClicked = false;
	private bool mSelectedNewObject = false;
	private bool mDraggedSinceDown = false;
	/// <summary>
	/// Touch id of the press being tracked; int.MinValue means no touch is held.
	/// </summary>
	private int mDownId = int.MinValue;
	private Vector2 mDragDelta = Vector2.zero;
	private GameObject mDragObject = null;
	private Transform mClickedObject = null;
	private float mScrollDelta = 0f;
	private KeyCode mKey = KeyCode.None;
	
	public delegate void BackPressedDelegate();
	/// <summary>
	/// Only the most recent subscriber is called on a back press.
	/// </summary>
	public static event BackPressedDelegate backPressedEvent;
	
	protected InputManager(){}

	
	public static InputManager GetInstance() {
		return _instance;
	}
	
	protected void Awake(){
		// A second instance destroys its whole GameObject, so the first one found stays the
		// singleton.
		if(_instance != null && _instance != this){
			Destroy(this.gameObject);
			return;
		}
		
		_instance = this;
	}
	
	
	//Global input toggles
	public static void EnableInputs(){
		UICamera.ignoreAllEvents = false;
		
		_allowInput = true;
	}
	
	public static void DisableInputs(){
		UICamera.ignoreAllEvents = true;
		
		_allowInput = false;
	}
	
	public static bool InputEnabled(){
		// True only when the switch is on and no transition lock is set.
		return _allowInput && _allowInputThisFrame;
	}
	
	
	//Call in this manner: SetInputsLock() -> DisableInputs() -> EnableInputs() -> ClearInputsLock()
	//Used when transitioning screens such that no input is accidentally triggered in the new screen.
	public static void SetInputsLock(){
		_allowInputThisFrame = false;
	}
	
	public static void ClearInputsLock(){
		_allowInputThisFrame = true;
	}
	
	
	//Input related utility methods
	//Unity input
	public static float GetAxis(string axisName){
		
		// Returns 0 while disabled, so movement reads as no input.
		if(_allowInput)
			return Input.GetAxis(axisName);
		
		return 0;
		
	}
	
	public static bool GetMouseButton(int button){
		
		if(_allowInput)
			return Input.GetMouseButton(button);
		
		return false;
		
	}
	
	public static bool GetMouseButtonDown(int button){
		
		if(_allowInput)
			return Input.GetMouseButtonDown(button);
		
		return false;
		
	}
	
	public static bool GetKey(KeyCode key){
		if(_allowInput)
			return Input.GetKey(key);
		
		return false;
	}
	
	public static bool GetKeyDown(string key){
		if(_allowInput)
			return Input.GetKeyDown(key);
		
		return false;
	}
	
	public static bool GetButton(string buttonName){
		if(_allowInput)
			return Input.GetButton(buttonName);
		
		return false;
	}
	
	public static bool GetButtonDown(string buttonName){
		if(_allowInput)
			return Input.GetButtonDown(buttonName);
		
		return false;
	}
	
	public Vector3 mousePosition{
		get{
			// Reads Input directly, ignoring both toggles.
			return Input.mousePosition;
		}
	}
	
	public static void AllowExitToHome(bool allow)
	{
	}
	
	public void Start()
	{
		// Clears the flags before the first frame. PlatformSetup needs the UIController singleton
		// to exist by now.
		ResetFlags();
		PlatformSetup();

		AllowExitToHome(false);
		
		// Routes NGUI events that hit no widget to this object, which is how the On* handlers
		// below receive them.
		UICamera.fallThrough = gameObject;
	}
	
	public void LateUpdate(){

		//Android back button - cannot use backspace KeyCode since iOS device will interpret Mac's backspace as escape
		bool cancel = InputEnabled() && Input.GetButtonDown("Cancel");
		
		if(cancel && backPressedEvent != null){
			SoundManager.PlaySfxById(SoundEffects.Sfx.CANCEL);
			
			// Calls the last delegate in the invocation list, so the screen that subscribed most
			// recently handles the back press.
			backPressedEvent.GetInvocationList()[ backPressedEvent.GetInvocationList().Length - 1 ].DynamicInvoke();
		}

		// Runs in LateUpdate, so flags set by NGUI events stay readable through every Update in
		// the same frame and then clear.
		ResetFlags ();
	}
	
	void ResetFlags()
	{
		mSelectedNewObject = false;
		mClicked = false;
		mDoubleClicked = false;
		mPressed = false;
		mDragDelta = Vector2.zero;
		mScrollDelta = 0f;
		mDragObject = null;
		mClickedObject = null;
		mKey = KeyCode.None;
	}
	
	#region Unity (UICamera) Input Methods
	
	void OnHover(bool isOver)
	{
		mHovering = isOver;
	}
	
	void OnPress(bool isDown)
	{
		int id = UICamera.currentTouchID;
		
		// Only the first touch is tracked; a second finger going down while one is held is
		// ignored. A release only counts when its id matches the tracked touch.
		if (isDown && !mTouching)
		{
			mPressed = true;
			mTouching = true;
			mDownId = id;
			mDraggedSinceDown = false;
		}
		else if (id == mDownId)
		{
			mTouching = false;
			mDownId = int.MinValue;
		}
	}
	
	void OnClick()
	{
		// A press that was dragged before release does not count as a click.
		if (!mDraggedSinceDown)
		{
			mClicked = true;
		}
	}
	
	void OnDoubleClick()
	{
		mDoubleClicked = true;
	}

	void OnSelect(bool selected)
	{
		mSelectedNewObject = true;
	}

	void OnDrag(Vector2 delta)
	{
		mDragDelta = delta;
		mDraggedSinceDown = true;
	}
	
	void OnDrop(GameObject drag)
	{
		mDragObject = drag;
	}

	void OnScroll(float delta)
	{
		mScrollDelta = delta;
	}

	void OnKey(KeyCode key)
	{
		mKey = key;
	}
	
	public bool Hovering
	{
		get { return mHovering; }
	}
	
	public bool Touching
	{
		get { return mTouching; }
	}

	public bool Pressed
	{
		get { return mPressed; }
	}

	public bool Clicked
	{
		get { return mClicked; }
	}
	
	public bool DoubleClicked
	{
		get { return mDoubleClicked; }
	}
	
	public bool SelectedNewObject{
		get{ return mSelectedNewObject; }
	}

	public Vector2 DragDelta
	{
		get { return mDragDelta; }
	}

	public GameObject DragObject
	{
		get { return mDragObject; }
	}
	
	public Transform ClickedObject
	{
		get { return mClickedObject; }
	}

	public float ScrollDelta
	{
		get { return mScrollDelta; }
	}

	public KeyCode PressedKey
	{
		get { return mKey; }
	}
	
	public Vector2 TouchPosition
	{
		get{
			// Returns the tracked touch's position, or zero when nothing is held.
			if(mTouching){
				//to make the game screen the reference instead of probably 1920x1080
				return UICamera.GetTouch(mDownId, false).pos;
			}
			
			return Vector2.zero;
		}
	}
	
	#endregion Unity (UICamera) Input Methods
	

	
	public static void ClearAllTouches() {
	}

	#region Platform Specific Setup
	
	public static void SetDefaultControllerOject(GameObject target){
				
		// Only takes effect when a singleton exists and NGUI is using the controller scheme.
		if(_instance != null && UICamera.currentScheme == UICamera.ControlScheme.Controller)
			UICamera.hoveredObject = target;
	}

	public void PlatformSetup(){
		// Both the menu and the game UI cameras get the same touch-only setup; a missing camera is
		// skipped.
		SetupCamera(UIController.GetInstance().GetUICameraMenu());
		SetupCamera(UIController.GetInstance().GetUICameraGame());
	}
	
	//Disable all inputs then enable wha tis needed
	void SetupCamera(UICamera camera){
		
		if(camera == null)
			return;
		
		// Leaves touch as the only enabled input.
		camera.useMouse = false;
		camera.useTouch = true;
		camera.useKeyboard = false;
		camera.useController = false;
	}


	#endregion Platform Specific Setup
}
