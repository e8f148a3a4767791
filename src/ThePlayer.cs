/*
 * Keeps one player object across scenes. It polls the Kongregate connection every 0.25 s until it
 * connects, and holds the player name in the static title, which falls back to Guest.
 */
using UnityEngine;

public class ThePlayer : MonoBehaviour {


	public static ThePlayer _instance;
	public static string title="Guest";

	void Awake() {
		// A copy created when a scene reloads destroys itself, so the first instance stays.
		if (_instance != null) {
			Destroy (gameObject);
		} else {
			_instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	// Use this for initialization
	void Start () {

		CancelInvoke("GetConnection");
		InvokeRepeating("GetConnection",0.2f,0.25f);
	}

	public void GetConnection()
	{
		if( IsConnectedAndGetName() )
		{
			CancelInvoke("GetConnection");
		}
	}

	public void SetName(string name)
	{
		title = name;
	}

	private bool IsConnectedAndGetName()
	{
		bool connected = false;
		if (Kongregate.isConnected) {
			connected = true;
			if( Kongregate.isGuest == false )
				title = Kongregate.username;
		}
		if( title == string.Empty || title == null )
			title = "Guest";
		return connected;
	}

	public void SaveScore(int score)
	{
		// Submits a stat named after the game mode, and only for a connected non-guest player with
		// a positive score.
		if( IsConnectedAndGetName() && title!= "Guest" && score>0)
		{
			string modeCode = Game.use.GetModeCode();
			Kongregate.SubmitStat(modeCode + "Score", score);
		}
	}
}
