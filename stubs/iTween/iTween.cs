// Stand-in for iTween: only MoveTo, ScaleTo, Stop, Hash, EaseType and LoopType, as the game's scripts
// call them, written from those callers. A tween is an iTween component added to the target object; it
// moves the position (or local position with "islocal", or along "path") or the local scale over
// "time" seconds of Time.deltaTime after "delay", then sends "oncomplete" (with "oncompleteparams") to
// "oncompletetarget", by default the tweened object, and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutCubic, easeInQuint, easeInSine, easeOutBounce }
	public enum LoopType { none }

	string mKind;			// "move" or "scale"
	Hashtable mArgs;
	float mTime = 1f;
	float mDelay = 0f;
	float mElapsed = 0f;
	bool mLocal = false;
	bool mStarted = false;
	bool mDone = false;
	EaseType mEase = EaseType.linear;
	Vector3[] mPoints;		// start, then every point to pass, the last being the end
	float[] mLengths;		// running length at each point

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, "move", Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "scale", Hash("scale", scale, "time", time)); }

	// Ends every tween on the object where it stands, without oncomplete.
	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	// A new tween of a kind replaces the one of that kind still running on the object.
	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween t in target.GetComponents<iTween>()) if (t.mKind == kind) t.Dispose();
		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mArgs = args;
		if (args.ContainsKey("time")) tween.mTime = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tween.mDelay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("islocal")) tween.mLocal = (bool)args["islocal"];
		if (args.ContainsKey("easetype")) tween.mEase = (EaseType)args["easetype"];
	}

	void Dispose()
	{
		mDone = true;
		Destroy(this);
	}

	void Update()
	{
		if (mDone || mArgs == null) return;
		mElapsed += Time.deltaTime;
		if (mElapsed < mDelay) return;
		if (!mStarted) Begin();
		float percent = (mTime > 0f) ? Mathf.Clamp01((mElapsed - mDelay) / mTime) : 1f;
		Apply(percent >= 1f ? 1f : Ease(mEase, percent));
		if (percent >= 1f) Complete();
	}

	// The start is taken when the tween starts, after its delay.
	void Begin()
	{
		mStarted = true;
		if (mKind == "scale")
		{
			mPoints = new Vector3[] { transform.localScale, (Vector3)mArgs["scale"] };
		}
		else if (mArgs.ContainsKey("path"))
		{
			Vector3[] path = (Vector3[])mArgs["path"];
			bool moveToPath = !mArgs.ContainsKey("movetopath") || (bool)mArgs["movetopath"];
			mPoints = new Vector3[path.Length + (moveToPath ? 1 : 0)];
			if (moveToPath) mPoints[0] = Current();
			path.CopyTo(mPoints, moveToPath ? 1 : 0);
		}
		else
		{
			mPoints = new Vector3[] { Current(), (Vector3)mArgs["position"] };
		}
		mLengths = new float[mPoints.Length];
		for (int i = 1; i < mPoints.Length; i++) mLengths[i] = mLengths[i - 1] + Vector3.Distance(mPoints[i - 1], mPoints[i]);
	}

	Vector3 Current() { return mLocal ? transform.localPosition : transform.position; }

	// t runs 0..1 along the points, in proportion to the distance covered (the ease may overshoot).
	void Apply(float t)
	{
		Vector3 v;
		float total = mLengths[mLengths.Length - 1];
		if (mPoints.Length == 1) v = mPoints[0];
		else if (total <= 0f || mPoints.Length == 2) v = mPoints[0] + (mPoints[mPoints.Length - 1] - mPoints[0]) * t;
		else
		{
			float at = Mathf.Clamp01(t) * total;
			int i = 1;
			while (i < mPoints.Length - 1 && mLengths[i] < at) i++;
			float seg = mLengths[i] - mLengths[i - 1];
			v = (seg > 0f) ? Vector3.Lerp(mPoints[i - 1], mPoints[i], (at - mLengths[i - 1]) / seg) : mPoints[i];
		}
		if (mKind == "scale") transform.localScale = v;
		else if (mLocal) transform.localPosition = v;
		else transform.position = v;
	}

	void Complete()
	{
		Dispose();
		if (!mArgs.ContainsKey("oncomplete")) return;
		string method = (string)mArgs["oncomplete"];
		GameObject to = mArgs.ContainsKey("oncompletetarget") ? (GameObject)mArgs["oncompletetarget"] : gameObject;
		if (to == null) return;
		if (mArgs.ContainsKey("oncompleteparams")) to.SendMessage(method, mArgs["oncompleteparams"]);
		else to.SendMessage(method);
	}

	static float Ease(EaseType e, float t)
	{
		switch (e)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInQuint: return t * t * t * t * t;
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutBounce: return Bounce(t);
			default: return t;
		}
	}

	// Falls onto 1 and bounces back three times, each bounce lower.
	static float Bounce(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f) return k * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}
}
