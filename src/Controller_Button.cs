/*
 * A button that swaps its sprite between default, pressed and active names and reports presses to
 * a target GameObject through SendMessage. SetButtonInfo sets the sprite names, size, label and
 * toggle mode, and SetButtonFunction sets the method names to send. Both should run before the
 * button is pressed. OnPress sends the mouse-down method on press and the main method on release.
 * In toggle mode the button stays active until Init restores the default sprite and gray label.
 */
using UnityEngine;

public class Controller_Button : MonoBehaviour {
    /// <summary>
    /// Set on press and by SetActive. A release acts only while this is true.
    /// </summary>
    private bool mIsActive = false;
    private bool mIsSelectable = true;
    private bool mIsTogleMode=true;

    public UISlicedSprite mimg_btnSprite;
    public MultiLanguageLabel mlb_Label;

    public string ms_Default;
    public string ms_Down;
    public string ms_Active;

    public GameObject mFunctionTarget;
    public string mFunctionName;
    public string mFunctionParam;

    public string mMouseDownFunctionName;
    public string mMouseDownFunctionParam;

    public UIAtlas one;
    public UIAtlas two;
    public UIAtlas three;
    public UIAtlas four;
    public UIAtlas five;

	// Use this for initialization
	void Start () {
        
	}
	
    public void SetButtonInfo(string btnname, float btnsize_x, float btnsize_y, bool toglemode, string img_default, string img_down, string img_active)
    {
        // An empty name destroys the label's GameObject instead of showing blank text.
        if (btnname == string.Empty)
        {
            Object.Destroy(mlb_Label.gameObject);                        
        }
        else
        {
            mlb_Label.SetText_String(btnname);
        }

        ms_Default = img_default;
        ms_Down = img_down;
        ms_Active = img_active;
        mIsTogleMode = toglemode;

        mimg_btnSprite.spriteName = ms_Default;

        // The sprite scale and the collider size use the same x and y, so the clickable area
        // matches the drawn button. The collider depth is zero.
        mimg_btnSprite.gameObject.transform.localScale = new Vector3(btnsize_x, btnsize_y, 1f);
        BoxCollider bcol = gameObject.GetComponent<BoxCollider>();
        bcol.size = new Vector3(btnsize_x, btnsize_y, 0f);
    }

    public void SetLabelText(string btnname)
    {
        mlb_Label.SetText_String(btnname);
    }

    public void SetLabelFontSize(int size)
    {
        mlb_Label.SetFontSize(size);
    }

    public void SetLabelColor(string color)
    {
        // Unrecognized colour names leave the label unchanged.
        if (color == "red") mlb_Label.SetColor_red();
        else if (color == "yellow") mlb_Label.SetColor_yellow();
        else if (color == "gray") mlb_Label.SetColor_gray();
        else if (color == "green") mlb_Label.SetColor_green();
        else if (color == "purple") mlb_Label.SetColor_purple();
        else if (color == "white") mlb_Label.SetColor_white();
    }

    public void SetButtonFunction(GameObject ftarget, string fname, string fparam = "", string fdownname = "", string fdownparam = "")
    {
        mFunctionTarget = ftarget;
        mFunctionName = fname;
        mFunctionParam = fparam;

        mMouseDownFunctionName = fdownname;
        mMouseDownFunctionParam = fdownparam;
    }

    public void Init()
    {
        mIsActive=false;
        mimg_btnSprite.spriteName = ms_Default;

        if (mlb_Label != null)
        {
            mlb_Label.SetColor_gray();
        }
    }

    public void SetActive()
    {
        mIsActive = true;
        if (mimg_btnSprite != null)
        {
            mimg_btnSprite.spriteName = ms_Active;
        }

        if (mlb_Label != null)
        {
            mlb_Label.SetColor_white();
        }
    }

    public void SetSelectable(bool isable)
    {
        mIsSelectable = isable;        
    }

    void OnPress(bool isPressed)
    {
        // While the button is unselectable, both press and release are ignored, so the sprite does
        // not change and no message is sent.
        if (mIsSelectable == false) return;


        if (isPressed)
        {
            mIsActive = true;
            if (mimg_btnSprite != null)
            {
                mimg_btnSprite.spriteName = ms_Down;
            }

            if (mlb_Label != null)
            {
                mlb_Label.SetColor_white();
            }

            if (mMouseDownFunctionName != string.Empty && mFunctionTarget != null)
                mFunctionTarget.SendMessage(mMouseDownFunctionName, mMouseDownFunctionParam);            
        }
        else if (mIsActive)
        {
            if (mimg_btnSprite != null)
            {
                mimg_btnSprite.spriteName = ms_Active;
            }

            // Without toggle mode the active sprite is replaced by the default sprite at once, so
            // the button behaves as a push button. In toggle mode it keeps the active sprite.
            if (mIsTogleMode == false)
            {
                mIsActive=false;
                if (mimg_btnSprite != null)
                {
                    mimg_btnSprite.spriteName = ms_Default;
                }
            }

            // The main message is sent only when mIsActive was set, so a press ignored while the
            // button was unselectable never fires it on release.
            if (mFunctionTarget != null)
                mFunctionTarget.SendMessage(mFunctionName, mFunctionParam);
        }
    }
}
