/*
 * Hides the system cursor and, each frame, places the crosshair sprite at the mouse position.
 */
using UnityEngine;

public class MousePointer : MonoBehaviour {

	public EZScreenPlacement crossHairs;
	private PackedSprite crossHairsPs;
	private float screenWidth;
	private float screenHeight;

	public float mx;
	public float my;
	public Vector3 crossHairsPos;

	// Use this for initialization
	void Start () {
		Screen.showCursor = false;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		crossHairsPs = crossHairs.gameObject.GetComponent<PackedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 mousePosition;
		mousePosition = Input.mousePosition;
		// Keeps the crosshair inside the screen size captured in Start, so a pointer outside the
		// window pins it to the edge.
		mx = Mathf.Clamp(mousePosition.x,0,screenWidth);
		my = Mathf.Clamp(mousePosition.y,0,screenHeight);
		// The z of 1 is passed to PositionOnScreen along with the pixel position.
		crossHairsPos = new Vector3(mx,my,1);
		crossHairs.PositionOnScreen(crossHairsPos);
	}
}
