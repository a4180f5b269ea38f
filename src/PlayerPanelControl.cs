/*
 * Drives the player status panel: name, level, gold and crystal labels, an experience gauge, and a
 * mana gauge with a countdown to the next mana point. SyncServerTime stores the gap between server
 * and device clocks, and StartTimeControl uses it to turn the stored mana change time into the
 * `end` deadline. Update counts down to `end` and, when it passes, adds mana to the shared player
 * data and re-arms a ten-minute timer. SetMana starts a spend effect that Update steps one point
 * at a time. Each label is copied to its BG twin so the pair stays equal.
 */
using UnityEngine;
using System;
public class PlayerPanelControl : MonoBehaviour
{
    public float m_fTimeDelay = 50f;
    public UISlicedSprite ManaGageBar;
    public UISlicedSprite ExpGageBar;
    public float MaxManaGageScale;
    public float MaxExpGageScale;
    /// <summary>
    /// Deadline for the next mana point in device local time, compared against DateTime.Now in
    /// Update.
    /// </summary>
    DateTime end;
    public UILabel ManaTimeText;            //마나 시간
    public UILabel ManaText;                //마나 텍스트
    public UILabel ManaTimeTextBG;            //마나 시간
    public UILabel ManaTextBG;                //마나 텍스트
    private float m_fCurrentMana;            //현재 마나값
    private float m_fMaxMana;                //최대 마나값
    private bool m_bDecMana;                //마나 사용상태
    private int m_nCostMana;                //소모될 마나값
    private bool m_bTiming;                    //마나 타이밍

    public UILabel ExpText;                    //경험치 텍스트
    public UILabel LevelText;                //레벨 텍스트

    public UILabel NameText;                //이름 텍스트
    public UILabel ExpTextBG;                //경험치 텍스트
    public UILabel LevelTextBG;                //레벨 텍스트
    public UILabel NameTextBG;                //이름 텍스트

    public tk2dTextMesh TextGold;            //골드
    public tk2dTextMesh TextGoldBG;            //골드
    public tk2dTextMesh TextCrysTal;        //크리스탈
    public tk2dTextMesh TextCrysTalBG;        //크리스탈

    private float m_fMoveExpGage;
    /// <summary>
    /// Mana added each time the timer runs out; Update clamps it so current mana never passes max.
    /// </summary>
    private int m_nIncManaCount = 1;

    public UISprite MainChar;
    static public PlayerPanelControl s_instance = null;
    /// <summary>
    /// Finds the scene's PlayerPanelControl on first access and caches it; logs and returns null
    /// while none exists.
    /// </summary>
    static public PlayerPanelControl instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = GameObject.FindObjectOfType(typeof(PlayerPanelControl)) as PlayerPanelControl;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get PlayerPanelControl Manager Instance");
                    return null;
                }
            }
            return s_instance;
        }
    }

    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// Size of the server-to-device clock gap in ticks, always stored as a non-negative value;
    /// m_bPlusTime holds its sign, true when the server is ahead.
    /// </summary>
    long DummyTimeTick;
    bool m_bPlusTime;
    /// <summary>
    /// Example: server 12:00:30 and device 12:00:00 give 30 seconds of ticks with m_bPlusTime true.
    /// Must run before StartTimeControl, which reads both fields. DateTime.Parse throws on a string
    /// it cannot read.
    /// </summary>
    public void SyncServerTime(string servertime)
    {
        DateTime servertimeChange = DateTime.Parse(servertime);
        DateTime nowTimeChange = DateTime.Now;
        if (servertimeChange.Ticks > nowTimeChange.Ticks)
        {
            DummyTimeTick = servertimeChange.Ticks - nowTimeChange.Ticks;
            m_bPlusTime = true;
        }
        else
        {
            DummyTimeTick = nowTimeChange.Ticks - servertimeChange.Ticks;
            m_bPlusTime = false;
        }
    }
    public void StartTimeControl()
    {
        // Only sets a deadline while mana is below max; at full mana `end` keeps its old value.
        if (CMData.instance.mPlayerInfo.m_nCurrentMana < CMData.instance.mPlayerInfo.m_nMaxMana)
        {            
            DateTime old = DateTime.Parse(CMData.instance.mPlayerInfo.m_ManaChangeTime);
            long newTime;
            if (m_bPlusTime)
            {
                newTime = DateTime.Now.Ticks + DummyTimeTick;
            }
            else
            {
                newTime = DateTime.Now.Ticks - DummyTimeTick;
            }
            // Server-adjusted now, so the elapsed time is measured on the same clock as the stored
            // change time.
            DateTime nNowTime = new DateTime(newTime);
            System.TimeSpan timeRet = nNowTime - old;
            // A change time later than now falls back to a full 9:59 countdown.
            if (timeRet.Minutes < 0)
            {
                System.TimeSpan oTempTime = new System.TimeSpan(0, 9, 59);
                end = DateTime.Now.Add(oTempTime);
            }
            else
            {
                // Remaining time is 9:59 minus the elapsed minutes and seconds; 3 min 20 s elapsed
                // gives 6:39. The deadline is then added to plain device time, matching Update.
                System.TimeSpan oTempTime = new System.TimeSpan(0, 9 - timeRet.Minutes, 59 - timeRet.Seconds);
                end = DateTime.Now.Add(oTempTime);
            }
        }
    }





    //유저 정보 세팅
    public void SetPlayerInfo()
    {
        MainChar.spriteName = CMData.instance.mMainCharInfo.m_sSpriteName;

        NameText.text = CMData.instance.mPlayerInfo.m_sNickName;
        NameTextBG.text = NameText.text;
        LevelText.text = "Lv " + CMData.instance.mPlayerInfo.m_nLV.ToString();
        LevelTextBG.text = LevelText.text;

        TextGold.text = GameManager.instance.GetNumToString(CMData.instance.mPlayerInfo.m_nCurrentGold);
        TextCrysTal.text = GameManager.instance.GetNumToString(CMData.instance.mPlayerInfo.m_nCurrentCrystal);
        TextGoldBG.text = TextGold.text;
        TextCrysTalBG.text = TextCrysTal.text;

        // tk2dTextMesh shows new text only after Commit.
        TextGold.Commit();
        TextCrysTal.Commit();
        TextGoldBG.Commit();
        TextCrysTalBG.Commit();


        //마나 정보 세팅
        ManaText.text = CMData.instance.mPlayerInfo.m_nCurrentMana.ToString() + "/" + CMData.instance.mPlayerInfo.m_nMaxMana.ToString();
        ManaTextBG.text = ManaText.text;

        ExpTableClass pTerget = ExptableManager.instance.GetExpTable(CMData.instance.mPlayerInfo.m_nLV);
        m_fMaxMana = CMData.instance.mPlayerInfo.m_nMaxMana;
        int currentExp = CMData.instance.mPlayerInfo.m_nCurrentExp;
        int nMinvalue = pTerget.m_nNEED_EXP;
        int nMaxValue = pTerget.m_nMAX_EXP;
        // Progress inside the current level; nRealMax reduces to nMaxValue minus nMinvalue.
        // Example: need 100, max 200, current 150 gives 50 of 100.
        int nRealCurrent = currentExp - nMinvalue;
        int nRealMax = nMaxValue - currentExp + nRealCurrent;
        // The +1 keeps the label under 100: 50 / 101 * 100 shows 49.5%.
        float percent = (float)(nRealCurrent) / (float)(nRealMax + 1) * 100.0f;

        // Capped so the label never reads 100.0% before the level changes.
        if (percent >= 99.9f)
            percent = 99.9f;
        ExpText.text = string.Format("{0:F1}%", percent);
        ExpTextBG.text = ExpText.text;

        // The bar divides without the +1, so 50 of 100 scales to half of MaxExpGageScale.
        float scaleGage = (float)(nRealCurrent) / (float)(nRealMax) * MaxExpGageScale;
        ExpGageBar.transform.localScale = new Vector3(scaleGage, ExpGageBar.transform.localScale.y, ExpGageBar.transform.localScale.z);

        float FinalScale = (float)CMData.instance.mPlayerInfo.m_nCurrentMana / (float)CMData.instance.mPlayerInfo.m_nMaxMana * MaxManaGageScale;
        ManaGageBar.transform.localScale = new Vector3(FinalScale, ManaGageBar.transform.localScale.y, ManaGageBar.transform.localScale.z);

        // At full mana the countdown labels are hidden here; SetMana turns them back on.
        if (CMData.instance.mPlayerInfo.m_nCurrentMana >= CMData.instance.mPlayerInfo.m_nMaxMana)
        {
            ManaTimeText.gameObject.SetActiveRecursively(false);
            ManaTimeTextBG.gameObject.SetActiveRecursively(false);
        }
    }



    // Update is called once per frame
    void Update()
    {
        // Two separate jobs run each frame: timed mana regeneration and the step-down effect
        // started by SetMana.
        if (CMData.instance.mPlayerInfo != null)
        {
            //마나 동작 체크 용도
            if (CMData.instance.mPlayerInfo.m_nCurrentMana < CMData.instance.mPlayerInfo.m_nMaxMana)
            {
                System.TimeSpan oTimeRet = end.Subtract(System.DateTime.Now);
                // A span of about zero, so the comparison asks whether `end` is still in the
                // future.
                System.TimeSpan oTempTime = System.DateTime.Now.Subtract(System.DateTime.Now);
                if (oTimeRet.CompareTo(oTempTime) > 0)
                {
                    // Fields are printed without padding, so 6 min 5 s shows as "6 : 5".
                    ManaTimeText.text = oTimeRet.Minutes.ToString() + " : " + oTimeRet.Seconds.ToString();
                    ManaTimeTextBG.text = ManaTimeText.text;
                }
                else
                {
                    int dummy = 0;
                    // Clamp so regeneration stops at max: with current 29, max 30 and a step of 3,
                    // dummy is 2 and mana ends at 30.
                    if (CMData.instance.mPlayerInfo.m_nCurrentMana + m_nIncManaCount > CMData.instance.mPlayerInfo.m_nMaxMana)
                    {
                        dummy = (CMData.instance.mPlayerInfo.m_nCurrentMana + m_nIncManaCount) - CMData.instance.mPlayerInfo.m_nMaxMana;
                    }

                    int nFinalCurrentMana = CMData.instance.mPlayerInfo.m_nCurrentMana + (m_nIncManaCount - dummy);
                    ManaText.text = nFinalCurrentMana.ToString() + " / " + CMData.instance.mPlayerInfo.m_nMaxMana.ToString();
                    ManaTextBG.text = ManaText.text;
                    // Writes the shared player data that other panels read.
                    CMData.instance.mPlayerInfo.m_nCurrentMana = CMData.instance.mPlayerInfo.m_nCurrentMana + (m_nIncManaCount - dummy);

                    float fTarget = (float)CMData.instance.mPlayerInfo.m_nCurrentMana / (float)CMData.instance.mPlayerInfo.m_nMaxMana * MaxManaGageScale;
                    iTween.ScaleTo(ManaGageBar.gameObject, iTween.Hash("scale", new Vector3(fTarget, ManaGageBar.gameObject.transform.localScale.y, ManaGageBar.gameObject.transform.localScale.z),
                        "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
                    // Still below max re-arms a full 10 minutes; reaching max ends the countdown
                    // and hides its labels.
                    if (CMData.instance.mPlayerInfo.m_nCurrentMana < CMData.instance.mPlayerInfo.m_nMaxMana)
                    {
                        System.TimeSpan tempUpdateTime = new System.TimeSpan(0, 10, 0);
                        end = System.DateTime.Now.Add(tempUpdateTime);
                    }
                    else
                    {
                        m_bTiming = false;
                        ManaTimeText.gameObject.SetActiveRecursively(false);
                        ManaTimeTextBG.gameObject.SetActiveRecursively(false);
                    }
                }
            }
        }

        //마나 사용시 세밀하게 조절 하기 위한 용도
        if (m_bDecMana)
        {
            m_fManaIncTime += Time.deltaTime;
            if (m_fManaIncTime >= 0.07f)
            {
                m_fManaIncTime = 0.0f;
                m_nDummyCount++;
                if (m_nDummyCount > m_nCostMana)
                {
                    m_fManaIncTime = 0.0f;
                    m_nDummyCount = 0;
                    m_bDecMana = false;
                }
                else
                {
                    m_fCurrentMana -= 1;
                    ManaText.text = m_fCurrentMana.ToString() + " / " + ((int)m_fMaxMana).ToString();
                    ManaTextBG.text = ManaText.text;
                }
            }
        }
    }
    //level이 올라갔을때 경험치 초기화
    public void LevelupExpGagebar()
    {
        // Empties the exp bar so a later SetIncExp tween starts from zero.
        ExpGageBar.transform.localScale = new Vector3(0.0f, ExpGageBar.transform.localScale.y, ExpGageBar.transform.localScale.z);
    }
    //미션 클리어 해서 경험치가 올랐을때 .. 
    public void SetIncExpData(float fCurrNum, float fMaxNum)
    {
        // Only stores the target width; SetIncExp plays the tween.
        m_fMoveExpGage = fCurrNum / fMaxNum * MaxExpGageScale;
    }

    //경험치 바 수정
    public void SetIncExp()
    {
        iTween.ScaleTo(ExpGageBar.gameObject, iTween.Hash("scale", new Vector3(m_fMoveExpGage, ExpGageBar.gameObject.transform.localScale.y, ExpGageBar.gameObject.transform.localScale.z),
            "time", 0.5f, "easetype", iTween.EaseType.easeInSine));
    }

    //마나 증가
    public void SetIncMana()
    {
        SoundManager.instance.PlaySound("Chr_purchase", false);
        // m_fMaxMana divided by itself is 1, so the bar always tweens to full width; CMData is
        // left unchanged.
        float fTarget = m_fMaxMana / m_fMaxMana * MaxManaGageScale;
        iTween.ScaleTo(ManaGageBar.gameObject, iTween.Hash("scale", new Vector3(fTarget, ManaGageBar.gameObject.transform.localScale.y, ManaGageBar.gameObject.transform.localScale.z),
            "time", 0.7f, "easetype", iTween.EaseType.easeInSine));
    }
    float m_fManaIncTime;
    int m_nDummyCount;
    //마나 소모
    public void SetMana(int nCostMana)
    {
        if (CMData.instance.mPlayerInfo.m_nCurrentMana >= CMData.instance.mPlayerInfo.m_nMaxMana)
        {
            m_bTiming = false;
        }
        else
        {
            m_bTiming = true;
        }
        m_fCurrentMana = CMData.instance.mPlayerInfo.m_nCurrentMana;
        m_fMaxMana = CMData.instance.mPlayerInfo.m_nMaxMana;

        int CurrentMana = 0;    //실질적으로 소모된 마나값
        if (m_fCurrentMana - nCostMana <= 0)
        {
            CurrentMana = nCostMana - (int)m_fCurrentMana;
        }

        m_nCostMana = nCostMana - CurrentMana;
        m_fManaIncTime = 0.0f;
        m_nDummyCount = 0;
        m_bDecMana = true;

        //시간으로 마나 차오르는 시간 다시 계산
        if (m_bTiming == false)
        {
            System.TimeSpan tempUpdateTime = new System.TimeSpan(0, 10, 0);
            end = System.DateTime.Now.Add(tempUpdateTime);
            m_bTiming = true;
        }

        int nFinalCurrentMana = CMData.instance.mPlayerInfo.m_nCurrentMana - m_nCostMana;
        ManaText.text = nFinalCurrentMana.ToString() + " / " + CMData.instance.mPlayerInfo.m_nMaxMana.ToString();
        ManaTextBG.text = ManaText.text;


        //액티브 여부 설정
        if (CMData.instance.mPlayerInfo.m_nCurrentMana - m_nCostMana != CMData.instance.mPlayerInfo.m_nMaxMana)
        {
            ManaTimeText.gameObject.SetActiveRecursively(true);
            ManaTimeTextBG.gameObject.SetActiveRecursively(true);
        }
        else
        {
            ManaTimeText.gameObject.SetActiveRecursively(false);
            ManaTimeTextBG.gameObject.SetActiveRecursively(false);
        }

        // The bar tweens over 2 s while Update steps the label down separately.
        float fTarget = (m_fCurrentMana - m_nCostMana) / m_fMaxMana * MaxManaGageScale;
        iTween.ScaleTo(ManaGageBar.gameObject, iTween.Hash("scale", new Vector3(fTarget, ManaGageBar.gameObject.transform.localScale.y, ManaGageBar.gameObject.transform.localScale.z),
            "time", 2.0f, "easetype", iTween.EaseType.easeInSine));
    }
}
