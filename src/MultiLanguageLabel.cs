/*
 * Wraps a main UILabel and an optional shadow UILabel so that text, font, scale, width and pivot
 * change on both together, while the colour setters affect the main label only. Awake switches
 * both labels to GameManager's main font, and Start can fill them from CMData by a fixed text
 * number. Each method checks the labels it uses for null, so either label may be left unassigned.
 */
using UnityEngine;

public class MultiLanguageLabel : MonoBehaviour
{
    public bool mUseDefalutText;
    public int mDefalutTextNum;

    public UILabel mlb_MainTxt;
    public UILabel mlb_ShadowTxt;

    // Use this for initialization

    void Awake()
    {

        if (mlb_MainTxt != null && mlb_MainTxt.font != GameManager.instance.MainFont)
            mlb_MainTxt.font = GameManager.instance.MainFont;

        if (mlb_ShadowTxt != null && mlb_ShadowTxt.font != GameManager.instance.MainFont)
            mlb_ShadowTxt.font = GameManager.instance.MainFont;
    }

    void Start()
    {
        if (mUseDefalutText)
        {
            // If the looked-up text is null or empty, an error is logged and both labels keep
            // their current text.
            string Outstr = CMData.instance.GetText(mDefalutTextNum);

            if (string.IsNullOrEmpty(Outstr))
            {
                Debug.LogError("Error; CMData::GetText()...TextNum:");
                return;
            }

            if (mlb_MainTxt != null) mlb_MainTxt.text = Outstr;
            if (mlb_ShadowTxt != null) mlb_ShadowTxt.text = Outstr;
        }
    }

    public void ShadowColor_Black()
    {
        if (mlb_ShadowTxt != null)
        {
            mlb_ShadowTxt.color = Color.black;
        }
    }

    public void HideShadow()
    {
        if (mlb_ShadowTxt != null)
        {
            mlb_ShadowTxt.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Looks up the same number once for each label. Unlike SetText_String, this method neither
    /// reassigns the font nor strips colour keys from the shadow text.
    /// </summary>
    public void SetText_SQ(int nameSQ)
    {
        if (mlb_MainTxt != null)
        {
            mlb_MainTxt.text = CMData.instance.GetText(nameSQ);
        }

        if (mlb_ShadowTxt != null)
        {
            mlb_ShadowTxt.text = CMData.instance.GetText(nameSQ);
        }
    }

    public  void SetText_String(string name)
    {
        if (mlb_MainTxt != null)
        {
            // The font is reassigned on every call, as in Awake. The shadow receives the text with
            // each bracketed segment removed by RemoveColorKey_InString, while the main label
            // keeps it.
            mlb_MainTxt.font = GameManager.instance.MainFont;
            mlb_MainTxt.text = name;
        }

        if (mlb_ShadowTxt != null)
        {
            mlb_ShadowTxt.font = GameManager.instance.MainFont;
            mlb_ShadowTxt.text = CMFunction.RemoveColorKey_InString(name);
        }
    }

    public void SetFontSize(int fsize)
    {
        if (mlb_MainTxt != null)
        {
            // The font size is applied as the label's x and y scale, so GetLabelSize_x and
            // GetLabelSize_y grow with it.
            mlb_MainTxt.gameObject.transform.localScale = new Vector3((float)fsize, (float)fsize, 1f);
        }

        if (mlb_ShadowTxt != null)
        {
            mlb_ShadowTxt.gameObject.transform.localScale = new Vector3((float)fsize, (float)fsize, 1f);
        }
    }

    public float GetLabelSize_x()
    {
        if (mlb_MainTxt != null)
        {
            // Returns relativeSize times the transform scale. For example, a relative width of 3.5
            // at a font size of 20 gives 70. Without a main label the result is 0.
            return ((float)mlb_MainTxt.relativeSize.x * (float)mlb_MainTxt.gameObject.transform.localScale.x);
        }
        else
        {
            return 0f;
        }
    }
    public float GetLabelSize_y()
    {
        if (mlb_MainTxt != null)
        {
            return ((float)mlb_MainTxt.relativeSize.y * (float)mlb_MainTxt.gameObject.transform.localScale.y);
        }
        else
        {
            return 0f;
        }
    }

    public void SetColor_white()
    {
        if (mlb_MainTxt != null)
        {
            // The colour setters change only the main label. ShadowColor_Black is the only method
            // that changes the shadow's colour.
            mlb_MainTxt.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public void SetColor_green()
    {
        if (mlb_MainTxt != null)
        {
            mlb_MainTxt.color = new Color(0.5764706f, 1f, 0.41960785f, 1f);
        }
    }

    public void SetColor_skyblue()
    {
        if (mlb_MainTxt != null)
        {
            mlb_MainTxt.color = new Color(0.39607844f, 0.8392157f, 0.9098039f, 1f);
        }
    }

    public void SetColor_purple()
    {
        if (mlb_MainTxt != null)
        {
            mlb_MainTxt.color = new Color(0.91764706f, 0.2901961f, 1f, 1f);
        }
    }

    public void SetColor_gray()
    {
        if (mlb_MainTxt != null)
        {
            mlb_MainTxt.color = new Color(0.5372549f, 0.5764706f, 0.6156863f, 1f);
        }
    }

    public void SetColor_red()
    {
        if (mlb_MainTxt != null)
        {
            mlb_MainTxt.color = new Color(1f, 0.3882353f, 0.39215687f, 1f);
        }
    }

    public void SetColor_yellow()
    {
        if (mlb_MainTxt != null)
        {
            mlb_MainTxt.color = new Color(0.92941177f, 0.84705883f, 0.27058825f, 1f);
        }
    }

    public void SetWidth(int width)
    {
        if (mlb_MainTxt != null)
        {
            // Both labels get the same lineWidth, so their wrapping stays identical.
            mlb_MainTxt.lineWidth = width;
        }

        if (mlb_ShadowTxt != null)
        {
            mlb_ShadowTxt.lineWidth = width;
        }
    }

    public void SetLabelPivot(UIWidget.Pivot pivot)
    {
        if (mlb_MainTxt != null)
        {
            mlb_MainTxt.pivot = pivot;
        }

        if (mlb_ShadowTxt != null)
        {
            mlb_ShadowTxt.pivot = pivot;
        }
    }
}
