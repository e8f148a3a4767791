using UnityEngine;

public class LoadingGame : MonoBehaviour {

	public int nextLevel;
	public UIProgressBar progressBar;
	
	// Update is called once per frame
	void Update () {
	float tmp;
		// Progress averages this level and the next one, so the bar reaches 100% only when both
		// have streamed.
		tmp = (Application.GetStreamProgressForLevel (nextLevel) + Application.GetStreamProgressForLevel (nextLevel+1)) / 2;

		progressBar.Value = tmp;
		progressBar.Text = tmp.ToString("00.0%");

		// Loads nextLevel only once nextLevel+1 can also load.
		if (Application.CanStreamedLevelBeLoaded (nextLevel+1)) {
			Application.LoadLevel (nextLevel);
		}
	}
}
