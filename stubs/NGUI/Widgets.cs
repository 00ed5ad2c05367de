// Stand-in for NGUI: widgets (UIWidget, UILabel, UISprite, UITexture), UIAtlas, UIButton and TypewriterEffect.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public int depth;

	// Snaps the widget to whole pixels (no sprite pixel data here to take a size from).
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(System.MathF.Round(p.x), System.MathF.Round(p.y), System.MathF.Round(p.z));
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIWidget { }

public class UIAtlas : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	// Fired by the host on a tap.
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

// Types the UILabel's text on the same object, charsPerSecond characters per second of game time.
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	UILabel label;
	string fullText;
	float startTime;
	bool reset;
	bool active;

	public bool isActive { get { return active; } }

	void OnEnable() { reset = true; active = true; }

	public void ResetToBeginning()
	{
		if (label != null && fullText != null) label.text = fullText;
		reset = true;
		active = true;
		Update();
	}

	void Update()
	{
		if (!active) return;
		if (reset) {
			reset = false;
			label = GetComponent<UILabel>();
			fullText = label != null ? label.text : "";
			startTime = Time.time;
		}
		int shown = Mathf.Min(fullText.Length, (int)((Time.time - startTime) * charsPerSecond));
		if (label != null) label.text = fullText.Substring(0, shown);
		if (shown >= fullText.Length) active = false;
	}
}
