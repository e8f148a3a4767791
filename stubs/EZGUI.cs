// Replacement for EZ GUI, a third-party sprite and GUI asset for Unity that no registry serves: only the
// members that src/ calls, working on the UnityEngine stand-in. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public interface IUIObject {
}

public delegate void EZValueChangedDelegate(IUIObject obj);

public class SpriteManager : MonoBehaviour {
}

public class PackedSprite : MonoBehaviour {
	public Color color;
	bool hidden;

	public void Hide(bool tf) { hidden = tf; }
	public bool IsHidden() { return hidden; }
	public void SetColor(Color c) { color = c; }
}

/// <summary>
/// Places its object at a point of the screen; the UI camera is in pixel space, one unit a pixel.
/// </summary>
public class EZScreenPlacement : MonoBehaviour {
	public void PositionOnScreen(Vector3 screenPos) {
		transform.position = screenPos;
	}
}

public class SpriteText : MonoBehaviour {
	public string Text = "";
}

public class UIProgressBar : MonoBehaviour {
	public float Value;
	public string Text = "";
}

/// <summary>
/// Value runs from 0 to 1; each change, as a drag makes, is told to every delegate added.
/// </summary>
public class UISlider : MonoBehaviour, IUIObject {
	float value;
	List<EZValueChangedDelegate> changed = new List<EZValueChangedDelegate>();

	public float Value {
		get { return value; }
		set {
			float v = Mathf.Clamp(value, 0f, 1f);
			if (v == this.value)
				return;
			this.value = v;
			foreach (EZValueChangedDelegate d in changed.ToArray())
				d(this);
		}
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del) {
		changed.Add(del);
	}
}
