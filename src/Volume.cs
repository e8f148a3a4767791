/*
 * Keeps sound-effect and music volumes in one object across scenes and saves them in PlayerPrefs.
 * Start, and JustLoaded 0.1 s after level 1 loads, find the click sound and sliders by object
 * name, restore saved values and attach SliderChanged. The sound-effect volume sets the global
 * AudioListener volume. The music volume is applied directly to the registered Music source, which
 * ignores the listener volume.
 */
using UnityEngine;

public class Volume : MonoBehaviour {

	public AudioSource click;
	public UISlider sfxSlider;
	public UISlider musicSlider;

	private Music theMusic;

	public static Volume use;
	bool justLoaded;

	float sfxVolume = 0.5f;
	public float SfxVolume
	{
		set
		{
			sfxVolume = value;
			// Playing the click gives audible feedback at the new level.
			AudioListener.volume = sfxVolume;
			if( click != null )
				click.Play();
		}
	}

	float musicVolume = 0.5f;
	public float MusicVolume
	{
		set
		{
			musicVolume = value;
			// Before a Music registers, the value is only stored; SetMusic applies it later.
			if( theMusic )
			{
				theMusic.tune.volume = musicVolume;
			}
				
		}
	}

	string sfxKey = "SfxVolume";
	string musicKey = "MusicVolume";

	void Awake()
	{
		if (use != null)
		{
			Destroy (gameObject);
		}
		else 
		{
			use = this;
			DontDestroyOnLoad (gameObject);
		}

	}

	void LinkToSliders()
	{
		if( click == null) {
			GameObject go = GameObject.Find("sfxClick");
			if( go )
				click = go.GetComponent<AudioSource>();
		}
		if( sfxSlider == null) {
			GameObject go = GameObject.Find("volumeSfx");
			if( go )
				sfxSlider = go.GetComponent<UISlider>();
		}
		if( musicSlider == null) {
			GameObject go = GameObject.Find("volumeMusic");
			if( go )
				musicSlider = go.GetComponent<UISlider>();
		}
		GameObject go2 = GameObject.Find("sfxClick");
		if( go2 )
			click = go2.GetComponent<AudioSource>();
	}

	void AddDelegates()
	{
		if (sfxSlider) {
			sfxSlider.Value = sfxVolume;
			sfxSlider.AddValueChangedDelegate (SliderChanged);
		}
		if (musicSlider) {
			musicSlider.Value = musicVolume;
			musicSlider.AddValueChangedDelegate (SliderChanged);
		}
	}

	void JustLoaded() {
		LinkToSliders ();
		Setup ();
		justLoaded = false;
	}
	void OnLevelWasLoaded(int level){
		// Only loading level 1 triggers relinking; the delay is run through Invoke.
		if (level == 1) {
			justLoaded = true;
			Invoke("JustLoaded",0.1f);
		}
	}

	void Setup()
	{
		float volume;
		// -1 marks a missing key, so a saved 0 still passes the test.
		volume = PlayerPrefs.GetFloat(sfxKey,-1);
		if(volume>-1) {
			sfxVolume = volume;
			// Going through the setter also applies the level to its target and plays the click.
			SfxVolume = volume;
		}
		volume = PlayerPrefs.GetFloat(musicKey,-1);
		if(volume>-1) {
			musicVolume = volume;
			MusicVolume = volume;
		}

		// The sliders receive the current volumes before their change handler is attached.
		AddDelegates();
	}
	void Start () {

		LinkToSliders ();

		Setup ();
	}

	public void SetMusic(Music tune)
	{
		theMusic =tune;
		theMusic.tune.volume = musicVolume;
	}

	private void SliderChanged(IUIObject obj) 
	{

		// Compares by reference to tell which slider raised the event.
		if( obj == sfxSlider)
		{
			SfxVolume = sfxSlider.Value;
			PlayerPrefs.SetFloat(sfxKey,sfxSlider.Value);
		}
		if( obj == musicSlider)
		{
			MusicVolume = musicSlider.Value;
			PlayerPrefs.SetFloat(musicKey,musicSlider.Value);
		}
	}
}
