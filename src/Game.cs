using UnityEngine;

public class Game : MonoBehaviour {

	public static Game use;

	public enum gameDifficulty { easy, medium, hard }
	public gameDifficulty Difficulty;

	/// <summary>
	/// Only the first instance survives scene loads and keeps the difficulty; later copies destroy
	/// themselves.
	/// </summary>
	void Awake() {
		if (use != null) {
			Destroy (gameObject);
		} else {
			use = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	/// <summary>
	/// The code put before "Score" in a stat's name: the difficulty's name, e.g. "easy".
	/// </summary>
	public string GetModeCode()
	{
		return Difficulty.ToString();
	}
}
