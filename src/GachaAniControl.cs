/*
 * Plays the gacha reveal effects. StartMagicCircle plays the circle's "in" clip, shows the white
 * plane and immediately calls CrashItem, which plays a sound and a burst sprite animation and then
 * notifies the target set by SetFunction. Update waits for "in" to stop playing and then switches
 * the circle to its "rot" clip.
 */
using UnityEngine;

public class GachaAniControl : MonoBehaviour {

    public GameObject BosuckDummy;
    public GameObject DiaOBJ;
    public GameObject JewelOBJ;    
    public tk2dAnimatedSprite BoomSprAni;
    public GameObject W_Plane;
    public GameObject MagicCircle;

    private bool m_bMagicCircleNoLoop=false;

    //타겟,함수
    private GameObject mFunctionTarget;
    private string mFunctionName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The flag is cleared after the switch, so "rot" is started only once per StartMagicCircle
        // call.
        if (m_bMagicCircleNoLoop)
        {
            if (!MagicCircle.animation.IsPlaying("in"))
            {
                LoopMagicCircle();
                m_bMagicCircleNoLoop = false;
            }
        }	
	}

    public void StartMagicCircle(int nIndex)
    {
        SoundManager.instance.PlaySound("Gachalight", false);

        MagicCircle.animation.Play("in");
        W_Plane.SetActiveRecursively(true);
        m_bMagicCircleNoLoop = true;

        CrashItem();
    }
    public void LoopMagicCircle()
    {
        MagicCircle.animation.Play("rot");
    }

    public void CrashItem()
    {
        SoundManager.instance.PlaySound("Gachaboom", false);
        BoomSprAni.gameObject.SetActiveRecursively(true);
        BoomSprAni.Play();

        if (mFunctionTarget != null)
        {
            mFunctionTarget.SendMessage(mFunctionName);
        }
    }

    public void SetFunction(GameObject ftarget, string fname, object fparam)
    {
        mFunctionTarget = ftarget;
        mFunctionName = fname;        
    }
}
