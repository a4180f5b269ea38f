// Stand-in for NGUI's interaction and tween parts (UIButtonMessage, UIImageButton, UIInput, UISlider,
// UIDraggablePanel, UIDragPanelContents, TweenColor, NGUITools): only the members the game's scripts
// call, written from those callers. A touch arrives as OnPress(true), OnPress(false), OnClick sent to
// the touched object (the player's `click` command sends them).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	// No scene sets the target here; a placeholder must not invent one (null means this object).
	[System.NonSerialized] public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}

	// The button's object goes along as the argument, so receivers like ClickEnemy(GameObject) learn
	// which button was touched; receivers without a parameter are called all the same.
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject to = (target != null) ? target : gameObject;
		to.SendMessage(functionName, gameObject);
	}
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
}

public class UIInput : MonoBehaviour
{
	string mText = "";
	public int maxChars = 0;
	[System.NonSerialized] public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// What pressing Enter does: the text goes to functionName on eventReceiver. No scene sets the
	// receiver here, so without one the message goes to this object and up its parents, where the
	// page that reads the input sits.
	public void Submit()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (eventReceiver != null) eventReceiver.SendMessage(functionName, mText);
		else gameObject.SendMessageUpwards(functionName, mText);
	}
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIDraggablePanel : MonoBehaviour
{
	// Puts the dragged contents back at their start; nothing is dragged here, so there is nothing to move.
	public void ResetPosition() { }
}

public class UIDragPanelContents : MonoBehaviour { }

public class TweenColor : MonoBehaviour
{
	public Color from = Color.white;
	public Color to = Color.white;
	public float duration = 1f;

	Color mColor = Color.white;
	float mFactor = 0f;
	int mDirection = 1;

	// The colour of the widget on this object (kept here as well when there is none).
	public Color color
	{
		get { UIWidget w = Widget(); return (w != null) ? w.color : mColor; }
		set { mColor = value; UIWidget w = Widget(); if (w != null) w.color = value; }
	}

	UIWidget Widget() { UIWidget[] w = GetComponents<UIWidget>(); return w.Length > 0 ? w[0] : null; }

	// Forward runs from `from` to `to`, backward the other way; it stops (disables) at the end.
	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}

	void Update()
	{
		mFactor += mDirection * ((duration > 0f) ? Time.deltaTime / duration : 1f);
		bool done = (mDirection > 0) ? mFactor >= 1f : mFactor <= 0f;
		if (done) mFactor = (mDirection > 0) ? 1f : 0f;
		if (!done) { color = Color.Lerp(from, to, mFactor); return; }
		color = (mDirection > 0) ? to : from;
		enabled = false;
	}
}

public static class NGUITools
{
	// Both ends included, as the item examples expect of an item level range.
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}
}
