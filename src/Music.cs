/*
 * Plays music outside the listener volume and registers with the Volume controller, found through
 * Volume.use or an object named Volume, which then sets the music level.
 */
using UnityEngine;

public class Music : MonoBehaviour {

	public AudioSource tune;
	public Volume volumeControl;

	// Use this for initialization
	void Start () {
		tune.ignoreListenerVolume = true;
		volumeControl = Volume.use;
		if( volumeControl == null ) {
			GameObject go = GameObject.Find("Volume");
			if( go )
				volumeControl = go.GetComponent<Volume>();
		}
		if( volumeControl )
			volumeControl.SetMusic(this);
	}
}
