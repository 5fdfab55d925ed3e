// Replacement for the NGUI widget kit (asset-store code that no registry serves): the members the
// project calls, written from its callers. Widgets hold what the player would see (sprite name,
// label text, fill, alpha); UIInput typing sets its value and the text of the UILabel on a child;
// UIEventListener turns the OnPress message into its onPress delegate.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;

	/// <summary>The label resizes to its text: about 24 pixels a character.</summary>
	public int width { get { return Math.Max(2, text.Length * 24); } }
}

public class UIInput : MonoBehaviour
{
	public string defaultText = string.Empty;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue = string.Empty;

	/// <summary>Typing sets the value and the text of the label on a child, then runs onChange.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? string.Empty;
			for (int i = 0; i < transform.childCount; i++)
			{
				UILabel label;
				if (transform.GetChild(i).gameObject.TryGetComponent(out label)) label.text = mValue;
			}
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);

	public BoolDelegate onPress;

	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>();
	}
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	EventDelegate(Callback callback) { this.callback = callback; }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate d = new EventDelegate(callback);
		list.Add(d);
		return d;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.callback();
	}
}

public static class NGUITools
{
	/// <summary>Both ends inclusive.</summary>
	public static int RandomRange(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}
}
