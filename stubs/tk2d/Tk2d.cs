// Stand-in for 2D Toolkit (tk2dSprite, tk2dAnimatedSprite, tk2dTextMesh): only the members the game's
// scripts call, written from those callers. Nothing is drawn; sprites keep their sprite id and colour,
// text meshes their text. A clip plays for a short fixed time; when it ends the completion delegate
// runs and the engine fires the clip's events (data/clip_events.txt).
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	int mSpriteId = 0;
	Color mColor = Color.white;

	public int spriteId { get { return mSpriteId; } set { mSpriteId = value; } }
	public Color color { get { return mColor; } set { mColor = value; } }
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public int clipId = 0;
	public AnimationCompleteDelegate animationCompleteDelegate;

	bool mPlaying;
	float mTime;

	public bool Playing { get { return mPlaying; } }

	// Plays clip clipId from its start.
	public void Play()
	{
		mPlaying = true;
		mTime = 0f;
	}

	public void Stop() { mPlaying = false; }

	// There is no animation asset naming the clips: a clip is called "<object name>_<clip id>"
	// (without "(Clone)"), the name data/clip_events.txt uses for it.
	public string ClipName(int id) { return name.Replace("(Clone)", "").Trim() + "_" + id; }

	void Update()
	{
		if (!mPlaying) return;
		mTime += Time.deltaTime;
		if (mTime < Engine.ClipLength) return;
		mPlaying = false;
		if (animationCompleteDelegate != null) animationCompleteDelegate(this, clipId);
		Engine.ClipEnded(gameObject, ClipName(clipId));
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	string mText = "";
	Color mColor = Color.white;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public Color color { get { return mColor; } set { mColor = value; } }

	// Rebuilds the mesh from the text; there is no mesh.
	public void Commit() { }
}
