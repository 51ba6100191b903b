/*
 * Drives a ring of ListBox objects that scroll together by mouse or touch drag, or by optional
 * buttons. Start measures the camera view to derive a unit spacing and lower, upper and shift
 * bounds, exposed as read-only properties, then links the boxes into a circular chain. While
 * dragging, each frame's input delta is passed to every box; on release the last delta, boosted
 * for quick long swipes, becomes a sliding distance for all boxes. When alignToCenter is set,
 * release also raises needToAlignToCenter, and alignToCenterSlide later snaps the nearest box to
 * the centre and clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListPositionCtrl : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so with several instances the last one to wake is the one referenced.
	/// </summary>
	public static ListPositionCtrl Instance;

	public bool controlByButton = false;
	public bool touchInputDisabled = true;
	public bool alignToCenter = false;
	[HideInInspector]
	public bool needToAlignToCenter = false;

	public float canvasDistance = 100.0f;
	public float divideFactor = 2.0f;
	public int slidingFrames = 35;

	private bool _isTouchingDevice = false;

	[Range(0,1)]
	public float slidingFactor = 0.2f;
	[Range(-1,1)]
	public float angularity = 0.3f;
	public float scaleFactor = 0.32f;

	public ListBox[] listBoxes;
	public Button[] buttons;

	public Direction direction;
	public enum Direction {
		VERTICAL,
		HORIZONTAL
	};

	private Vector2 _canvasMaxPos_L;
	public Vector2 canvasMaxPos_L {
		get {
			return _canvasMaxPos_L;
		}
	}
	private Vector2 _unitPos_L;
	public Vector2 unitPos_L {
		get {
			return _unitPos_L;
		}
	}
	private Vector2 _lowerBoundPos_L;
	public Vector2 lowerBoundPos_L {
		get {
			return _lowerBoundPos_L;
		}
	}
	private Vector2 _upperBoundPos_L;
	public Vector2 upperBoundPos_L {
		get {
			return _upperBoundPos_L;
		}
	}
	private Vector2 _shiftBoundPos_L;
	public Vector2 shiftBoundPos_L {
		get {
			return _shiftBoundPos_L;
		}
	}
		
	private Vector3 _startInputPos_L;
	private Vector3 _lastInputPos_L;
	private Vector3 _currentInputPos_L;
	private Vector3 _deltaInputPos_L;

	/// <summary>
	/// Counts the move frames of the current drag; reset on press and read by isFastSliding.
	/// </summary>
	private int _numofSlideFrames;
		
	void Awake() {
		Instance = this;
		// Only Android switches to touch input; every other platform keeps the false default and
		// reads the mouse.
		switch (Application.platform) {
		case RuntimePlatform.Android:
			_isTouchingDevice = true;
			break;
		case RuntimePlatform.WindowsEditor:
			_isTouchingDevice = false;
			break;
		}
	}
	
	// Use this for initialization
	void Start () {
		// Bounds must exist before any release, because isFastSliding compares against
		// _canvasMaxPos_L.
		InitCanvasBounds();
		LinkListBoxes();

		if (controlByButton == false) {
			// Hide the buttons to disallow user press the buttons
			foreach (var button in buttons) {
				button.gameObject.SetActive(false);
			}
		}
	}

	public void InitCanvasBounds() {
		// World-space extent of the whole camera view at canvasDistance, from the bottom-left to
		// the top-right screen corner.
		_canvasMaxPos_L = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, canvasDistance))
								- Camera.main.ScreenToWorldPoint(new Vector3(0, 0, canvasDistance));

		// Halved and divided by the parent's world scale to give the half-extent in the parent's
		// local units; a 20 by 10 world view with parent scale 1 gives (10, 5).
		_canvasMaxPos_L = new Vector2(_canvasMaxPos_L.x/(2*transform.parent.lossyScale.x), _canvasMaxPos_L.y/(2*transform.parent.lossyScale.y));

		// Spacing of one box step; with divideFactor 2 and half-extent (10, 5) it is (5, 2.5).
		_unitPos_L = _canvasMaxPos_L / divideFactor;

		// Integer division truncates toward zero: with 5 boxes the bounds are -3 and +3 units;
		// with 4 boxes they also start at -3 and +3 and the even-count step below moves them to
		// -2.5 and +2.5.
		_lowerBoundPos_L = _unitPos_L * (-1*listBoxes.Length/2 - 1);
		_upperBoundPos_L = _unitPos_L * (listBoxes.Length/2 + 1);
		_shiftBoundPos_L = _unitPos_L * 0.3f;
		if (listBoxes.Length % 2 == 0) {
			_lowerBoundPos_L += (_unitPos_L/2);
			_upperBoundPos_L -= (_unitPos_L/2);
		}
	}

	/// <summary>
	/// Links every box to its neighbours in a ring and numbers it by array index; with three boxes,
	/// box 0 gets box 2 as last and box 1 as next. ResetBoxPositions reads the IDs set here.
	/// </summary>
	private void LinkListBoxes() {
		if (listBoxes == null) return;

		for (int i = 0; i < listBoxes.Length; i++) {
			var currentListBox = listBoxes[i];
			ListBox lastListBox, nextListBox;
			if (i == 0) lastListBox = listBoxes[listBoxes.Length-1];
			else lastListBox = listBoxes[i-1];
			if (i == listBoxes.Length-1) nextListBox = listBoxes[0];
			else nextListBox = listBoxes[i+1];

			currentListBox.lastListBox = lastListBox;
			currentListBox.nextListBox = nextListBox;
			currentListBox.listBoxID = i;
		}
	}

	// Update is called once per frame
	void Update () {
		// Input is read only when buttons do not control the list and touchInputDisabled, true by
		// default, has been cleared.
		if (controlByButton == false && !touchInputDisabled) {
			StoreInputPosition();

		}			
	}
	//Store finger's or mouse position
	public void StoreInputPosition(){
		if (!_isTouchingDevice) {
			storeMousePosition();
		}
		else {
			storeFingerPosition();
		}
	}

	/// <summary>
	/// Press starts a drag, holding moves all boxes by the per-frame delta, and release launches
	/// the slide.
	/// </summary>
	private void storeMousePosition() {
		if (Input.GetMouseButtonDown(0)) {
			// Converted to world space at canvasDistance, then divided by this object's world
			// scale so positions are measured in its scale.
			_lastInputPos_L = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, canvasDistance));
			_lastInputPos_L = divideComponent(_lastInputPos_L, transform.lossyScale);
			_startInputPos_L = _lastInputPos_L;
			_numofSlideFrames = 0;
			foreach (var listBox in listBoxes) {
				// Pressing stops any slide still running from the previous release.
				listBox.keepSliding = false;
			}

		}
		else if (Input.GetMouseButton(0)) {
			_currentInputPos_L = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, canvasDistance));
			_currentInputPos_L = divideComponent(_currentInputPos_L, transform.lossyScale);
			// Delta since the previous frame; the last one also becomes the release velocity.
			_deltaInputPos_L = _currentInputPos_L - _lastInputPos_L;
			foreach (var listBox in listBoxes) {
				listBox.updatePosition(_deltaInputPos_L);
			}
			_lastInputPos_L = _currentInputPos_L;
			_numofSlideFrames++;
		}
		else if (Input.GetMouseButtonUp(0)) {
			setSlidingEffect();
		}
	}

	/// <summary>
	/// Same flow as the mouse path for the first touch only; a Stationary or Canceled touch changes
	/// nothing.
	/// </summary>
	private void storeFingerPosition() {
		if (Input.touchCount == 0) return;

		var touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began) {
			_lastInputPos_L = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, canvasDistance));
			_lastInputPos_L = divideComponent(_lastInputPos_L, transform.lossyScale);
			_startInputPos_L = _lastInputPos_L;
			_numofSlideFrames = 0;
			foreach (var listBox in listBoxes) {
				listBox.keepSliding = false;
			}

		}
		else {
			var touch2 = Input.GetTouch(0);
			if (touch2.phase == TouchPhase.Moved){
				_currentInputPos_L = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, canvasDistance));
				_currentInputPos_L = divideComponent(_currentInputPos_L, transform.lossyScale);
				_deltaInputPos_L = _currentInputPos_L - _lastInputPos_L;
				foreach (var listBox in listBoxes) {
					listBox.updatePosition(_deltaInputPos_L);
				}
				_lastInputPos_L = _currentInputPos_L;
				_numofSlideFrames++;
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				setSlidingEffect();
			}
		}
	}

	/// <summary>
	/// Example with slidingFrames 35: a swipe ending after 10 frames whose total travel exceeds two
	/// thirds of the half-extent is fast, so the last delta is multiplied by 5 and slides 35 frames
	/// with alignment or 70 without; a slow swipe uses 17 or 35.
	/// </summary>
	private void setSlidingEffect() {
		Vector3 velocity = _deltaInputPos_L;
		Vector3 totalDistance = _lastInputPos_L - _startInputPos_L;
		bool isFastSlide = isFastSliding(_numofSlideFrames, totalDistance);
		if (isFastSlide) { velocity *= 5; }

		if (alignToCenter) {
			foreach (var listBox in listBoxes) {
				listBox.setSlidingDistance(velocity, isFastSlide?slidingFrames:slidingFrames/2);
			}
			needToAlignToCenter = true;
		}
		else {
			foreach (var listBox in listBoxes) {
				listBox.setSlidingDistance(velocity, isFastSlide?slidingFrames*2:slidingFrames);
			}		
		}
	}

	private bool isFastSliding(int frames, Vector3 distance) {
		// Swipes lasting 15 or more move frames never count as fast.
		if (frames >= 15) return false;
		switch (direction) {
		case Direction.HORIZONTAL:
			// With a half-extent x of 6 the threshold is 4 units.
			if (Mathf.Abs(distance.x) > _canvasMaxPos_L.x*2/3)
				return true;
			else
				return false;
		case Direction.VERTICAL:
			if (Mathf.Abs(distance.y) > _canvasMaxPos_L.y*2/3)
				return true;
			else
				return false;
		}
		return false;
	}

	public void alignToCenterSlide() {
		var delta = findDeltaPositionToCenter();
		foreach (var listBox in listBoxes) {
			listBox.setSlidingDistance(delta, slidingFrames/2);
		}
		needToAlignToCenter = false;
	}

	/// <summary>
	/// Picks the box whose local position on the list axis is closest to zero and returns the
	/// opposite of that position, so moving every box by it brings that box to the centre; ties
	/// keep the first box in the array.
	/// </summary>
	private Vector3 findDeltaPositionToCenter() {
		var minDelta = float.PositiveInfinity;
		float tmpPos;
		switch (direction) {
		case Direction.VERTICAL:
			foreach (var listBox in listBoxes) {
				var tar = listBox.transform.localPosition;
				tmpPos = -tar.y;
				if (Mathf.Abs(tmpPos) < Mathf.Abs(minDelta))
				{
					minDelta = tmpPos;
				}
			}
			return new Vector3(0,minDelta,0);
		case Direction.HORIZONTAL:
			foreach (var listBox in listBoxes) {
				tmpPos = -listBox.transform.localPosition.x;
				if (Mathf.Abs(tmpPos) < Mathf.Abs(minDelta))
				{
					minDelta = tmpPos;
				}
			}
			return new Vector3(minDelta,0,0);				
		default:
			return Vector3.zero;
		}
	}


	private Vector3 divideComponent(Vector3 a, Vector3 b) {
		return new Vector3(a.x/b.x, a.y/b.y, a.z/b.z);
	}

	/// <summary>
	/// Moves every non-null box one step; the flag chooses the direction, and lastContent passes
	/// false.
	/// </summary>
	public void nextContent() {
		for (int i = 0; i < listBoxes.Length; i++) {
			if (listBoxes[i] != null) listBoxes[i].unitMove(1, true);
		}
	}

	public void lastContent() {
		for (int i = 0; i < listBoxes.Length; i++) {
			if (listBoxes[i] != null) listBoxes[i].unitMove(1, false);
		}		
	}

	/// <summary>
	/// Return the list box content that is closest to list center.
	/// </summary>
	/// <returns>The list box nearest center.</returns>
	public ListBox GetListBoxNearestCenter() {
		// Returns null for a missing or empty array, and also when every entry is null.
		if (listBoxes == null || listBoxes.Length <= 0) {
			return null;
		}

		ListBox nearestBox = null;
		// Start value caps the search: a box farther than this from zero on the axis is never
		// picked.
		var min_offset = 10000000f;

		for (int i = 0; i < listBoxes.Length; i++) {
			var box = listBoxes[i];
			if (box == null) continue;

			float curr_offset;
			if (direction == Direction.HORIZONTAL) {				
				// Measured on world position, while findDeltaPositionToCenter uses local position.
				curr_offset = box.transform.position.x;
			}
			else {
				curr_offset = box.transform.position.y;
			}

			curr_offset = Mathf.Abs(curr_offset);
			if (curr_offset < min_offset) {
				min_offset = curr_offset;
				nearestBox = box;
			}
		}
		return nearestBox;
	}

	/// <summary>
	/// Gives every box the same bank, then has each box refresh what it shows.
	/// </summary>
	public void RefreshListContent(ListBank bank) {
		for (int i = 0; i < listBoxes.Length; i++) {
			if (listBoxes[i] != null) {
				listBoxes[i].SetListBank(bank);
				listBoxes[i].UpdateContent();
			}
		}
	}

	/// <summary>
	/// Reset/init box positions on the list.  
	/// This is needed when the boxes are initially setup 
	/// </summary>
	public void ResetBoxPositions() {
		// Places each box by the ID assigned in LinkListBoxes.
		for (int i = 0; i < listBoxes.Length; i++) {
			if (listBoxes[i] != null) {
				listBoxes[i].SetInitialPosition(listBoxes[i].listBoxID);
			}
		}
	}

	/// <summary>
	/// Determines whether the list is moving currently.
	/// </summary>
	/// <returns><c>true</c> if this instance is list moving; otherwise, <c>false</c>.</returns>
	public bool IsListMoving() {
		// True while any box still has keepSliding set; a press clears it on all boxes.
		for (int i = 0; i < listBoxes.Length; i++) {
			if (listBoxes[i] != null && listBoxes[i].keepSliding) {
				return true;
			}
		}
		return false;
	}
}
