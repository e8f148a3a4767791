/*
 * Each frame, shows the combined streaming progress of levels nextLevel and nextLevel+1 on a
 * progress bar, and loads nextLevel once nextLevel+1 can also be loaded.
 */
using UnityEngine;

public class LoadingGame : MonoBehaviour {

	public int nextLevel;
	public UIProgressBar progressBar;
	
	// Update is called once per frame
	void Update () {
	float progress;
		// Averages the two levels, so 1.0 and 0.5 give 0.75, shown as 75.0%.
		progress = (Application.GetStreamProgressForLevel (nextLevel) + Application.GetStreamProgressForLevel (nextLevel+1)) / 2;

		progressBar.Value = progress;
		progressBar.Text = progress.ToString("00.0%");

		if (Application.CanStreamedLevelBeLoaded (nextLevel+1)) {
			Application.LoadLevel (nextLevel);
		}
	}
}
