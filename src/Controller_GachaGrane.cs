/*
 * Drives a gacha crane model: it shows one of six capsule objects, plays named crane animation
 * clips, swaps the crane's main material, and tweens the capsule parent downward to drop a
 * capsule. DropCapsule reports completion through iTween's oncomplete callback, so the caller
 * supplies the receiving object and the method name.
 */
using UnityEngine;

public class Controller_GachaGrane : MonoBehaviour
{
    public GameObject mCapParent;
    public GameObject mCapsule1;
    public GameObject mCapsule2;
    public GameObject mCapsule3;
    public GameObject mCapsule4;
    public GameObject mCapsule5;
    public GameObject mCapsule6;
    public GameObject mCrane;

    public GameObject mCraneMainMaterialObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Hides every capsule first so that at most one is shown; values outside 1 to 6 leave all
    /// hidden.
    /// </summary>
    public void CapsuleNum(int capnum)
    {        
        mCapsule1.gameObject.SetActiveRecursively(false);
        mCapsule2.gameObject.SetActiveRecursively(false);
        mCapsule3.gameObject.SetActiveRecursively(false);
        mCapsule4.gameObject.SetActiveRecursively(false);
        mCapsule5.gameObject.SetActiveRecursively(false);
        mCapsule6.gameObject.SetActiveRecursively(false);

        if (capnum == 1) mCapsule1.gameObject.SetActiveRecursively(true);
        if (capnum == 2) mCapsule2.gameObject.SetActiveRecursively(true);
        if (capnum == 3) mCapsule3.gameObject.SetActiveRecursively(true);
        if (capnum == 4) mCapsule4.gameObject.SetActiveRecursively(true);        
        if (capnum == 5) mCapsule5.gameObject.SetActiveRecursively(true);        
        if (capnum == 6) mCapsule6.gameObject.SetActiveRecursively(true);
    }

    public void StartAni(string aniName)
    {
        // Stopping first makes the clip restart from its beginning even when the same clip is
        // already playing.
        mCrane.animation.Stop();
        mCrane.animation.Play(aniName);
    }

  
    public void SetMaterial(Material ma)
    {
        mCraneMainMaterialObject.renderer.material = ma;
    }

    public void DropCapsule(GameObject receiveTarget, string fname)
    {
        // Moves mCapParent to local position (0, -60, 0) over 0.3 seconds with a quadratic
        // ease-in, then calls fname on receiveTarget. Because it ignores the time scale, a zero
        // Time.timeScale does not halt the drop.
        iTween.MoveTo(mCapParent, iTween.Hash("islocal", true, "position", new Vector3(0f, -60f, 0f), "ignoretimescale", true, "time", 0.3f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, "oncomplete", fname, "oncompletetarget", receiveTarget));
	}
}
