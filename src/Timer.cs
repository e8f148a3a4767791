/*
 * Shows the minutes and seconds since Start, refreshed once a second until stop is called.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	public SpriteText time;

	private float startTime;
	private float elapsedTime;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
		InvokeRepeating("updateTimer",1,1);
	}

	public void stop()
	{
		CancelInvoke("updateTimer");
	}

	void updateTimer()
	{
		elapsedTime = Time.time - startTime;
		int mins = (int)(elapsedTime / 60f);
		// For example, 125.4 s gives 2 minutes and 5 seconds, shown as 2:05.
		int seconds = (int)(elapsedTime % 60);

		time.Text = mins.ToString() + ":" + seconds.ToString("00");
	}
}
