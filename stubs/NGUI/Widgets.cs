// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITiledSprite, UIAtlas,
// UIFont, UIPanel): only the members the game's scripts call, written from those callers. Widgets keep
// their state (text, colour, sprite name, depth); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	// Sizing a widget to its image needs the image; there is none, so the scale stays as set.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	string mText = "";
	UIFont mFont;
	int mLineWidth = 0;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont font { get { return mFont; } set { mFont = value; } }
	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }

	// Size of the printed text in units of the font size (callers multiply it by the scale):
	// about 0.5 per character of the longest line across, one per line down. No glyphs are measured.
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UISlicedSprite : UISprite { }

public class UITiledSprite : UISlicedSprite { }

public class UIAtlas : MonoBehaviour
{
	// The sprite names the atlas holds. The art is missing here, so an atlas on a blank placeholder
	// holds one blank sprite named after it.
	List<string> mSpriteNames = new List<string>();

	public List<string> GetListOfSprites()
	{
		if (mSpriteNames.Count == 0 && gameObject.m_placeholder) return new List<string> { name };
		return new List<string>(mSpriteNames);
	}
}

public class UIFont : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	// Centre x, centre y, width, height of the clipped area.
	public Vector4 clipRange;
}
