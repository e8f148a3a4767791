/*
 * At startup, widens the main camera's field of view to 70 when the screen's height-to-width ratio
 * is above 0.666.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	float defaultAspectRatio = 0.666f;

	float defaultFieldOfView = 60;

	private void Start()
	{
		// For example, 800 by 600 gives 0.75, which triggers the wider view.
		float aspect = (float)Screen.height / Screen.width;
		if( aspect > defaultAspectRatio )
		{
			Camera.main.fieldOfView =70f;
		}
	}
}
