/*
 * Skill-use confirmation popup. SetSkillInfo stores the selected hero and fills in the skill name
 * and description. Yes then triggers mg_dungeon.UseSkillEffect for that hero, and both buttons
 * close the popup through GameUIManager.HideUseSkill. m_bClickLock admits only one button press
 * per SetSkillInfo call, so a double tap cannot fire the skill twice.
 */
using UnityEngine;

public class GameUseSkillPop : MonoBehaviour
{
    public UILabel Text_SkillName;
    public UILabel Text_SkillContents;
    public UILabel Text_SkillNameBG;
    public UILabel Text_SkillContentsBG;
    /// <summary>
    /// Set by SetSkillInfo and read by ClickYesBTN, so SetSkillInfo must run before Yes can be
    /// pressed.
    /// </summary>
    private HeroClass SelectHero;
    public GameObject MainAni;
    public bool m_bClickLock = false;
    public UIImageButton NoBTN;
    //-------------------------------------------------------------------------------------------------
    void Start ()
    {
        m_bClickLock = false;
	}
	
	//-------------------------------------------------------------------------------------------------
	void Update () {
	
	}

    //-------------------------------------------------------------------------------------------------
    public void SetSkillInfo( HeroClass hero )
    {
        // Resets the lock so the reopened popup accepts one new press.
        m_bClickLock = false;
        SelectHero = hero;
        SkillClass skill = SkillManager.instance.GetNormalSkill( hero.m_nSkillIndex );
        Text_SkillName.text = CMData.instance.GetText(skill.m_nSkillNameSQ);
        Text_SkillNameBG.text = Text_SkillName.text;
        Text_SkillContents.text = SkillManager.instance.GetSkillContents( hero, skill );
        Text_SkillContentsBG.text = Text_SkillContents.text;

        // During the tutorial on mission 1, quest 1, the tutorial arrow is hidden as soon as the
        // skill popup is filled.
        if (CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
        {
            mg_puzzle_cross.instance.TutorialArrow.gameObject.SetActiveRecursively(false);
        }
        else
        {
        }

    }


    //-------------------------------------------------------------------------------------------------
    public void ClickYesBTN( GameObject obj )
    {
        if (m_bClickLock == true)
            return;

        m_bClickLock = true;

        SoundManager.instance.PlaySound("ClickNormal", false);
        mg_dungeon.instance.UseSkillEffect( SelectHero );

        GameUIManager.instance.HideUseSkill();
    }

    //-------------------------------------------------------------------------------------------------
    public void ClickNoBTN( GameObject obj )
    {
        // In that same tutorial step the No button does nothing, so the player can only confirm.
        // This check comes before the lock, so it does not use up the one allowed press.
        if (CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
        {
            return;
        }

        if (m_bClickLock == true)
            return;

        m_bClickLock = true;

       SoundManager.instance.PlaySound("ClickNormal", false);
       GameUIManager.instance.HideUseSkill();
    }
}
