/*
 * Animates a slider gauge toward a new value and keeps a text label and its shadow in step.
 * SettingGaugeInfo must run first: it fills the gauge, sets the current value to the maximum, and
 * stores the text format and the callback. SetNowGaugeValue then starts a move from the old ratio
 * to the new one. Update advances the move at 3 slider units per second, refreshes the text, and
 * sends the callback when a rise or an animated decrease arrives.
 */
using UnityEngine;

public class GaugeBar : MonoBehaviour {
    public UISlider mGaugeBar;
    public UILabel mGaugeTxt;
    public UILabel mGaugeTxt_shadow;

    private int mMax;
    private int mNow = 0;

    private bool mStartAni = false;
    private float mTargetGaugeValue;
    private float mNowGaugeValue=0f;

    private string mTextFormat;

    //타겟,함수
    private GameObject mFunctionTarget;
    private string mFunctionName;
    private object mFunctionParam;

    //예약치 오픈.
    public UISlider mGaugeBar_Reserve;
    private float mReserveTargetValue = 0f;

    //감소 에니메이션을 한다.
    private bool mIsDecreaseAni = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (mStartAni)
        {
            // For a decrease, mIsDecreaseAni makes the ratio fall over time. Otherwise it jumps
            // straight to the target, with no callback and with the reserve slider left as is.
            if (mNowGaugeValue > mTargetGaugeValue) //감소 
            {
                if (mIsDecreaseAni)
                {
                    mNowGaugeValue -= Time.deltaTime * 3f;

                    // During the move the text follows the ratio: with a max of 200 and a ratio of
                    // 0.42 it shows 84. SetText(mNow) on arrival then writes the exact value.
                    int tempNow = (int)((float)mNowGaugeValue * (float)mMax);
                    SetText(tempNow);
                    if (mNowGaugeValue <= mTargetGaugeValue)
                    {
                        mNowGaugeValue = mTargetGaugeValue;
                        mStartAni = false;

                        //마지막 숫자를 제대로 셋팅한다.
                        SetText(mNow);

                        SoundManager.instance.StopSound("RiseEXP");

                        mGaugeBar_Reserve.sliderValue = 0f;

                        if (mFunctionTarget != null)
                        {
                            mFunctionTarget.SendMessage(mFunctionName);
                        }
                    }
                }
                else //감소 에니메이션을 하지 않고 바로 하락.
                {
                    mNowGaugeValue = mTargetGaugeValue;
                    mStartAni = false;

                    //마지막 숫자를 제대로 셋팅한다.
                    SetText(mNow);

                    SoundManager.instance.StopSound("RiseEXP");
                }


                
            }
            else
            {
                // Equal ratios also take this branch, so a call with an unchanged value finishes
                // on the first frame and still sends the callback.
                mNowGaugeValue += Time.deltaTime * 3f;

                int tempNow = (int)((float)mNowGaugeValue * (float)mMax);
                SetText(tempNow);

                if (mNowGaugeValue >= mTargetGaugeValue)
                {
                    mNowGaugeValue = mTargetGaugeValue;
                    mStartAni = false;

                    //마지막 숫자를 제대로 셋팅한다.
                    SetText(mNow);

                    SoundManager.instance.StopSound("RiseEXP");

                    mGaugeBar_Reserve.sliderValue = 0f;

                    if (mFunctionTarget != null)
                    {
                        mFunctionTarget.SendMessage(mFunctionName);
                    }
                }
            }

            mGaugeBar.sliderValue = mNowGaugeValue;
        }
    }

    public void Reset() //초기화
    {
        // Shows the gauge as full and clears the text. A running animation and the stored values
        // are left untouched.
        mGaugeBar.sliderValue = 1f;
        mGaugeTxt.text = string.Empty;
    }

    public void SettingGaugeInfo(int max, string format, bool gaugeDecreaseAni, GameObject ftarget, string fname)
    {
        Reset();
        mMax = max;
        mNow = max;

        mIsDecreaseAni = gaugeDecreaseAni;

        mReserveTargetValue = 0f;

        mFunctionTarget = ftarget;
        mFunctionName = fname;
        mTextFormat = format;


        SetText(mNow);
    }

    /// <summary>
    /// With "/" the text is "1,234/5,000". With "%" it is the whole percent of the max, so 250 of
    /// 1000 gives "25%". With "-" it is the max minus the value, and any other format shows the
    /// plain value. The shadow label always copies the main text.
    /// </summary>
    void SetText(int tval)
    {
        if (mTextFormat == "/")
        {
            mGaugeTxt.text = CMFunction.UsrNumericCheck(tval.ToString()) + "/" + CMFunction.UsrNumericCheck(mMax.ToString());
            mGaugeTxt_shadow.text = mGaugeTxt.text;
        }
        else if (mTextFormat == "%")
        {
            float percent = (float)tval / (float)mMax * 100f;
            mGaugeTxt.text = CMFunction.UsrNumericCheck(((int)percent).ToString() + "%");
            mGaugeTxt_shadow.text = mGaugeTxt.text;
        }
        else if (mTextFormat == "-")
        {
            int s = mMax - tval;
            mGaugeTxt.text = CMFunction.UsrNumericCheck(s.ToString());
            mGaugeTxt_shadow.text = mGaugeTxt.text;
        }
        else
        {
            mGaugeTxt.text = CMFunction.UsrNumericCheck(tval.ToString());
            mGaugeTxt_shadow.text = mGaugeTxt.text;
        }
    }

    public void SetNowGaugeValue(int now)
    {
        // With a max of 0 the call is ignored and mNow is kept. The start ratio is read before
        // mNow is overwritten: with a max of 100 going from 40 to 70, the ratio moves from 0.4 to
        // 0.7 in 0.1 seconds, with the looping rise sound.
        if (mMax != 0)
        {
            mStartAni = true;

            mNowGaugeValue = (float)mNow / (float)mMax;
            mNow = now;
            mTargetGaugeValue = (float)mNow / (float)mMax;
            

            if (mNowGaugeValue < mTargetGaugeValue)
            {
                SoundManager.instance.PlaySound("RiseEXP", true);
            }
        }
    }

    public void SetReserveGaugeValue(int reserve)
    {
        if (mMax != 0)
        {
            mReserveTargetValue = (float)reserve / (float)mMax;
            mGaugeBar_Reserve.sliderValue = mReserveTargetValue;
        }
    }


    //현재 게이지 반환값
    public int GetNowValue()
    {
        return mNow;
    }

    public int GetMaxValue()
    {
        return mMax;
    }
}
