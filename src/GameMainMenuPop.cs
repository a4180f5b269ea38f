/*
 * Runs the in-game options popup, which has on/off pairs for background music, sound effects, auto
 * skill and help. In each pair the active side gets a white label and the popup_btn_over sprite,
 * and the other side a grey label and popup_btn_off. SettingOption matches the pairs to
 * SoundManager, GameManager and CMDefineData and clears m_bChangeOption. Each toggle applies its
 * setting at once and sets the flag; the continue and quick buttons save through
 * dbAccess.UpdateOption only when the flag is set.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using DragonBones;
using LitJson;
using psg;

public class GameMainMenuPop : MonoBehaviour
{
    public UISprite LockScreen;

    public UILabel StageInfo;
    public UILabel AutoSkilltext;
    public UILabel AutoSkillOntext;
    public UILabel AutoSkillOfftext;
    public UILabel BGtext;
    public UILabel BGOntext;
    public UILabel BGOfftext;
    public UILabel Effecttext;
    public UILabel EffectOntext;
    public UILabel EffectOfftext;

    public UILabel StageInfoBG;
    public UILabel AutoSkilltextBG;
    public UILabel AutoSkillOntextBG;
    public UILabel AutoSkillOfftextBG;
    public UILabel BGtextBG;
    public UILabel BGOntextBG;
    public UILabel BGOfftextBG;
    public UILabel EffecttextBG;
    public UILabel EffectOntextBG;
    public UILabel EffectOfftextBG;

    public UISprite BG_ON_BTN;
    public UISprite BG_OFF_BTN;

    public UISprite Effect_ON_BTN;
    public UISprite Effect_OFF_BTN;

    public UISprite AutoSkill_ON_BTN;
    public UISprite AutoSkill_OFF_BTN;

    public UILabel Helptext;
    public UILabel HelpOntext;
    public UILabel HelpOfftext;

    public UILabel HelptextBG;
    public UILabel HelpOntextBG;
    public UILabel HelpOfftextBG;

    public UISprite Help_ON_BTN;
    public UISprite Help_OFF_BTN;

    /// <summary>
    /// Set by any toggle since the last SettingOption call; it decides whether leaving the popup
    /// saves the options.
    /// </summary>
    bool m_bChangeOption = false;

    public GameObject MainAni;

    void Awake()
    {
    }

    void Start()
    {
        LockScreen.alpha = 0.5f;
    }

    void Update()
    {
    }

    /// <summary>
    /// Reads the live settings each time, so the buttons match even if a setting changed elsewhere.
    /// Help counts as on only when OPT_Menu_tuto is "Y"; any other value shows off. Resetting
    /// m_bChangeOption here means opening and closing the popup without a toggle saves nothing.
    /// </summary>
    public void SettingOption()
    {
        m_bChangeOption = false;

        // BG옵션 체크
        if (SoundManager.instance.m_bPlaySoundBG)
        {
            BGOntext.color = new Color(1f, 1f, 1f, 1f);
            // The grey is RGB 137, 147, 158 out of 255, about 0.537, 0.576 and 0.620; white marks
            // the selected side.
            BGOfftext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);

            BG_ON_BTN.spriteName = "popup_btn_over";
            BG_OFF_BTN.spriteName = "popup_btn_off";
        }
        else
        {
            BGOntext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);
            BGOfftext.color = new Color(1f, 1f, 1f, 1f);

            BG_ON_BTN.spriteName = "popup_btn_off";
            BG_OFF_BTN.spriteName = "popup_btn_over";
        }

        // 이펙트 옵션 체크
        if (SoundManager.instance.m_bPlaySoundEffect)
        {
            EffectOntext.color = new Color(1f, 1f, 1f, 1f);
            EffectOfftext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);

            Effect_ON_BTN.spriteName = "popup_btn_over";
            Effect_OFF_BTN.spriteName = "popup_btn_off";
        }
        else
        {
            EffectOntext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);
            EffectOfftext.color = new Color(1f, 1f, 1f, 1f);

            Effect_ON_BTN.spriteName = "popup_btn_off";
            Effect_OFF_BTN.spriteName = "popup_btn_over";
        }

        // 자동 스킬 사용 체크
        if (GameManager.instance.m_bAutoSkill)
        {
            AutoSkillOntext.color = new Color(1f, 1f, 1f, 1f);
            AutoSkillOfftext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);

            AutoSkill_ON_BTN.spriteName = "popup_btn_over";
            AutoSkill_OFF_BTN.spriteName = "popup_btn_off";
        }
        else
        {
            AutoSkillOntext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);
            AutoSkillOfftext.color = new Color(1f, 1f, 1f, 1f);

            AutoSkill_ON_BTN.spriteName = "popup_btn_off";
            AutoSkill_OFF_BTN.spriteName = "popup_btn_over";
        }


        // 도움말 체크
        if (CMDefineData.OPT_Menu_tuto == "Y")
        {
            HelpOntext.color = new Color(1f, 1f, 1f, 1f);
            HelpOfftext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);

            Help_ON_BTN.spriteName = "popup_btn_over";
            Help_OFF_BTN.spriteName = "popup_btn_off";
        }
        else
        {
            HelpOntext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);
            HelpOfftext.color = new Color(1f, 1f, 1f, 1f);

            Help_ON_BTN.spriteName = "popup_btn_off";
            Help_OFF_BTN.spriteName = "popup_btn_over";
        }
    }

    /// <summary>
    /// Saves the options only if a toggle changed something, then closes the menu.
    /// </summary>
    public void ClickContinueBTN(GameObject obj)
    {
        SoundManager.instance.PlaySound("ClickNormal");

        if (m_bChangeOption)
        {
            dbAccess instance = dbAccess.instance;
            instance.UpdateOption();
        }

        GameUIManager.instance.HideMainMenu();
    }

    /// <summary>
    /// Uses the same save rule as ClickContinueBTN, then opens the quick-game popup instead of
    /// closing.
    /// </summary>
    public void ClickQuickBTB(GameObject obj)
    {
        SoundManager.instance.PlaySound("ClickNormal");

        if (m_bChangeOption)
        {
            dbAccess instance = dbAccess.instance;
            instance.UpdateOption();
        }

        GameUIManager.instance.ShowQuickPop();
    }

    /// <summary>
    /// Switches music on and starts the track for the current stage.
    /// </summary>
    public void ClickBGON()
    {
        SoundManager.instance.PlaySound("ClickNormal");

        BGOntext.color = new Color(1f, 1f, 1f, 1f);
        BGOfftext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);

        BG_ON_BTN.spriteName = "popup_btn_over";
        BG_OFF_BTN.spriteName = "popup_btn_off";

        SoundManager.instance.m_bPlaySoundBG = true;

        // The last stage gets bg_boss, for example stage 10 of 10; every other stage gets
        // bgm_battle.
        if (mg_dungeon.instance.NowStageNum == mg_dungeon.instance.MaxStageNum)
        {
            SoundManager.instance.PlayBGSound("bg_boss");
        }
        else
        {
            SoundManager.instance.PlayBGSound("bgm_battle");
        }
        m_bChangeOption = true;
    }

    /// <summary>
    /// Stops whichever track ClickBGON would pick for the current stage, using the same last-stage
    /// test.
    /// </summary>
    public void ClickBGOFF()
    {
        SoundManager.instance.PlaySound("ClickNormal");

        BGOntext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);
        BGOfftext.color = new Color(1f, 1f, 1f, 1f);

        BG_ON_BTN.spriteName = "popup_btn_off";
        BG_OFF_BTN.spriteName = "popup_btn_over";

        SoundManager.instance.m_bPlaySoundBG = false;

        if (mg_dungeon.instance.NowStageNum == mg_dungeon.instance.MaxStageNum)
        {
            SoundManager.instance.StopBGSound("bg_boss");
        }
        else
        {
            SoundManager.instance.StopBGSound("bgm_battle");
        }
        m_bChangeOption = true;
    }

    /// <summary>
    /// The click sound is requested after the effect flag is set, whereas the other handlers
    /// request it first.
    /// </summary>
    public void ClickEffectON()
    {
        EffectOntext.color = new Color(1f, 1f, 1f, 1f);
        EffectOfftext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);

        Effect_ON_BTN.spriteName = "popup_btn_over";
        Effect_OFF_BTN.spriteName = "popup_btn_off";

        SoundManager.instance.m_bPlaySoundEffect = true;

        SoundManager.instance.PlaySound("ClickNormal");
        m_bChangeOption = true;
    }

    /// <summary>
    /// Requests no click sound, unlike the other toggle handlers.
    /// </summary>
    public void ClickEffectOFF()
    {
        EffectOntext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);
        EffectOfftext.color = new Color(1f, 1f, 1f, 1f);

        Effect_ON_BTN.spriteName = "popup_btn_off";
        Effect_OFF_BTN.spriteName = "popup_btn_over";

        SoundManager.instance.m_bPlaySoundEffect = false;

        m_bChangeOption = true;
    }

    /// <summary>
    /// Writes GameManager.m_bAutoSkill directly, so the change takes effect at once, before any
    /// save.
    /// </summary>
    public void ClickAutoSkillON()
    {
        SoundManager.instance.PlaySound("ClickNormal");

        AutoSkillOntext.color = new Color(1f, 1f, 1f, 1f);
        AutoSkillOfftext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);

        AutoSkill_ON_BTN.spriteName = "popup_btn_over";
        AutoSkill_OFF_BTN.spriteName = "popup_btn_off";

        GameManager.instance.m_bAutoSkill = true;

        m_bChangeOption = true;
    }

    public void ClickAutoSkillOFF()
    {
        SoundManager.instance.PlaySound("ClickNormal");

        AutoSkillOntext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);
        AutoSkillOfftext.color = new Color(1f, 1f, 1f, 1f);

        AutoSkill_ON_BTN.spriteName = "popup_btn_off";
        AutoSkill_OFF_BTN.spriteName = "popup_btn_over";

        GameManager.instance.m_bAutoSkill = false;

        m_bChangeOption = true;
    }

    /// <summary>
    /// Stores "Y" in CMDefineData.OPT_Menu_tuto, the only value SettingOption treats as on.
    /// </summary>
    public void ClickHelpON()
    {
        SoundManager.instance.PlaySound("ClickNormal");

        HelpOntext.color = new Color(1f, 1f, 1f, 1f);
        HelpOfftext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);

        Help_ON_BTN.spriteName = "popup_btn_over";
        Help_OFF_BTN.spriteName = "popup_btn_off";

        CMDefineData.OPT_Menu_tuto = "Y";


        m_bChangeOption = true;
    }

    /// <summary>
    /// Stores "N", which SettingOption shows as off.
    /// </summary>
    public void ClickHelpOFF()
    {
        SoundManager.instance.PlaySound("ClickNormal");

        HelpOntext.color = new Color(137f / 255f, 147f / 255f, 158f / 255f, 1f);
        HelpOfftext.color = new Color(1f, 1f, 1f, 1f);

        Help_ON_BTN.spriteName = "popup_btn_off";
        Help_OFF_BTN.spriteName = "popup_btn_over";

        CMDefineData.OPT_Menu_tuto = "N";

        m_bChangeOption = true;
    }
}
