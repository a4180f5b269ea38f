/*
 * Drives the main character model. PlayIdle picks an idle or fever clip from the selected
 * character number and the dungeon's over-attack flag. ClickChar stops any current voice and
 * restarts a fixed sound. It then advances one of two voice counters, chosen by whether the main
 * game has started.
 */
using UnityEngine;

public class MainCharControl : MonoBehaviour
{
    /// <summary>
    /// Each counter rises by one per click, jumps over 32 and wraps once it passes
    /// m_nMaxVoiceCount. The menu counter cycles 29, 30, 31, 33; the game counter cycles 30, 31,
    /// 33.
    /// </summary>
    private int m_nMenuVoiceCount = 29;
    private int m_nGameVoiceCount = 30;
    private int m_nMaxVoiceCount = 33;

    public MainCharControl()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayIdle()
    {
        // A character number other than 1, 2 or 3 matches no branch, so the current animation is
        // neither stopped nor replaced.
        if (mg_dungeon.instance.PlayerArea.m_bOverAttack)
        {
            if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
            {
                this.animation.Stop();
                this.animation.Play("mini_fieber");
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
            {
                this.animation.Stop();
                this.animation.Play("kai_fieber_edit");
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
            {
                this.animation.Stop();
                this.animation.Play("aria_fever");
            }
        }
        else
        {
            if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
            {
                this.animation.Stop();
                this.animation.Play("mini_idle");
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
            {
                this.animation.Stop();
                this.animation.Play("kai_idle_edit");
            }
            else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
            {
                this.animation.Stop();
                this.animation.Play("aria_idle");
            }
        }
    }

    public void ClickChar()
    {
        // The running voice and the sound identified by 9 and 4 are stopped first, so repeated
        // clicks restart the sound instead of layering it.
        VoiceManager.instance.StopVoice();
        SoundManager_TW.instance.PlaySound_Stop(9, 4);

        if (!UIManager.instance.bMainGameStart)
        {
            string sVoice = "voice0" + m_nMenuVoiceCount.ToString();

            SoundManager_TW.instance.PlaySound_Kind(9, 4, false, 4);
            Debug.Log(sVoice);
            m_nMenuVoiceCount++;
            // Example: at 31 the increment gives 32, which is skipped to 33. The next click raises
            // it to 34, above the maximum, so it wraps back to 29.
            if (m_nMenuVoiceCount == 32)
            {
                m_nMenuVoiceCount++;
            }

            if (m_nMenuVoiceCount > m_nMaxVoiceCount)
            {
                m_nMenuVoiceCount = 29;
            }
        }
        else
        {
            string sVoice = "voice0" + m_nGameVoiceCount.ToString();

            SoundManager_TW.instance.PlaySound_Kind(9, 4, false, 4);
            m_nGameVoiceCount++;
            if (m_nGameVoiceCount == 32)
            {
                m_nGameVoiceCount++;
            }

            if (m_nGameVoiceCount > m_nMaxVoiceCount)
            {
                m_nGameVoiceCount = 30;
            }
        }
    }

}
