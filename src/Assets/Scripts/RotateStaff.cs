/*
 * Rotates a ring of staff around a centre point one slot at a time, driven by mouse drags or touch
 * swipes. RotateRight and RotateLeft start a move by setting timeElapsed to plus or minus
 * rotationTime and hiding the name. Update then turns the parent a fixed step per frame, re-aims
 * it at the LookAt point and counts toward zero, showing the name again once idle. Both methods
 * return false and do nothing while a move is still running.
 */
using UnityEngine;
using Assets.Scripts;

public class RotateStaff : MonoBehaviour
{
	private static int rotationTime = 25;
	public bool detectSwipeOnlyAfterRelease = true;
	public float SWIPE_THRESHOLD = 200f;
	public float rotationSpeed = 40f;

	private Vector2 fingerDown;
	private Vector2 fingerUp;

	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;

	private Transform rotate_around;
	private Transform look_at;

	private int totalStaffCount;
	private int timeElapsed;

	void Start(){
		timeElapsed = 0;
		// Both helper transforms are found by name on the grandparent, while the parent is what
		// turns.
		rotate_around = transform.parent.parent.Find("RotateAround");
		look_at = transform.parent.parent.Find("LookAt");

		// The staff count sets the slot angle: with 8 staff each move is 45 degrees, spread over
		// 25 frames.
		totalStaffCount = GameData.GetInstance().getStaff().Count;
	}

	public bool RotateRight(){
		if (timeElapsed == 0) {
			timeElapsed = rotationTime;
			transform.Find("NamePosition").GetComponent<StaffName>().hideName();
			return true;
		} else
			return false;
	}
	public bool RotateLeft(){
		if (timeElapsed == 0) {
			timeElapsed = 0 - rotationTime;
			transform.Find("NamePosition").GetComponent<StaffName>().hideName();
			return true;
		} else
			return false;
	}


	void Update(){
		if (timeElapsed > 0) {
			// One frame's step: with 8 staff this is 360 / 8 / 25 = 1.8 degrees, so 25 frames make
			// one slot.
			transform.parent.RotateAround(rotate_around.position, Vector3.up, (360.0f/totalStaffCount) * (1.0f/rotationTime));
			transform.parent.LookAt (look_at);
			timeElapsed--;
		}
		else if (timeElapsed < 0) {
			transform.parent.RotateAround(rotate_around.position, Vector3.up, (360.0f/totalStaffCount) * (-1.0f/rotationTime));
			transform.parent.LookAt (look_at);
			timeElapsed++;
		}
		else if (timeElapsed == 0) {
			// Runs on every idle frame, so the label is re-placed each frame while nothing turns.
			transform.Find ("NamePosition").GetComponent<StaffName> ().showName ();
		}

		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				fingerUp = touch.position;
				fingerDown = touch.position;
			}

			//Detects swipe after finger is released
			if (touch.phase == TouchPhase.Ended) {
				fingerDown = touch.position;
				checkSwipe();
			}
		}
		// For mouse drags only the direction counts: after normalizing, a release is horizontal
		// when the vertical part is under 0.5 in size, within 30 degrees of level. Dragging left
		// calls RotateRight and dragging right calls RotateLeft.
		if (Input.GetMouseButtonDown(0)) //Left Mouse Button pressed
		{
			firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
		if (Input.GetMouseButtonUp(0)) //Left Mouse Button released
		{
			secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
			currentSwipe.Normalize();
			
			//Left Swipe
			if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
			{
				Debug.Log("left swipe");
				this.RotateRight();
			}
			//Right Swipe
			if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
			{
				Debug.Log("right swipe");
				this.RotateLeft();
			}
		}
	}

	/// <summary>
	/// Finger travel must pass SWIPE_THRESHOLD pixels on its larger axis. Vertical swipes only log,
	/// while horizontal ones rotate with the same pairing as the mouse, left to RotateRight.
	/// </summary>
	void checkSwipe()
	{
		//Check if Vertical swipe
		if (verticalMove() > SWIPE_THRESHOLD && verticalMove() > horizontalMove())
		{
			if (fingerDown.y - fingerUp.y > 0)//up swipe
			{
				OnSwipeUp();
			}
			else if (fingerDown.y - fingerUp.y < 0)//Down swipe
			{
				OnSwipeDown();
			}
			fingerUp = fingerDown;
		}

		//Check if Horizontal swipe
		else if (horizontalMove() > SWIPE_THRESHOLD && horizontalMove() > verticalMove())
		{
			if (fingerDown.x - fingerUp.x > 0)//Right swipe
			{
				OnSwipeRight();
			}
			else if (fingerDown.x - fingerUp.x < 0)//Left swipe
			{
				OnSwipeLeft();
			}
			fingerUp = fingerDown;
		}
	}

	float verticalMove()
	{
		return Mathf.Abs(fingerDown.y - fingerUp.y);
	}

	float horizontalMove()
	{
		return Mathf.Abs(fingerDown.x - fingerUp.x);
	}

	//////////////////////////////////CALLBACK FUNCTIONS/////////////////////////////
	void OnSwipeUp()
	{
		Debug.Log("Swipe UP");
	}

	void OnSwipeDown()
	{
		Debug.Log("Swipe Down");
	}

	void OnSwipeLeft()
	{
		Debug.Log("Swipe Left");
		RotateRight();
	}

	void OnSwipeRight()
	{
		Debug.Log("Swipe Right");
		RotateLeft();
	}
}
