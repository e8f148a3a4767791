/*
 * Redraws the score label only when the score changes; oldScore starts at -1, so an initial zero
 * is still drawn.
 */
using UnityEngine;

public class Score : MonoBehaviour {

	public SpriteText text;
	public int score;
	private int oldScore = -1;

	void LateUpdate () {
		if( oldScore != score )
		{
			// Pads to six digits, so 42 becomes SCORE 000042.
			text.Text = "SCORE " + score.ToString("000000");
			oldScore = score;
		}
	}
}
