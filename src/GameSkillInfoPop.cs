/*
 * Fills a hero information popup from a HeroClass: name, attribute, current attack, skill name and
 * the turns left before the skill is ready. Each value is written twice, once to the main label
 * and once to its BG copy. SetHeroInfo does not show or hide the popup; it only sets labels.
 */
using UnityEngine;

public class GameSkillInfoPop : MonoBehaviour
{
    public UILabel Text_HeroName;
    public UILabel Text_HeroATT;
    public UILabel Text_HeroATK;
    public UILabel Text_HeroSkillName;
    public UILabel Text_HeroSkillTurn;
    //도트용 카피
    public UILabel Text_HeroNameBG;
    public UILabel Text_HeroATTBG;
    public UILabel Text_HeroATKBG;
    public UILabel Text_HeroSkillNameBG;
    public UILabel Text_HeroSkillTurnBG;
    public GameObject MainAni;
    //-------------------------------------------------------------------------------------------------
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //-------------------------------------------------------------------------------------------------
    public void SetHeroInfo( HeroClass hero )
    {
        //캐릭터명
        Text_HeroName.text = CMData.instance.GetText( hero.m_nHeroNameSQ );
        Text_HeroNameBG.text = Text_HeroName.text;

        //속성
        Text_HeroATT.text = CMData.instance.GetText(91015) + " : " + CMData.instance.GetText( GameManager.instance.GetIntNameText(hero.m_sAtt) );
        // m_sAtt is turned into a text ID by GameManager.GetIntNameText, and CMData then resolves
        // that ID to text.
        Text_HeroATTBG.text = Text_HeroATT.text;

        //현재공격력
        Text_HeroATK.text = CMData.instance.GetText(91012) + " : " + GameManager.instance.GetNumToString(hero.GetHeroATK());
        Text_HeroATKBG.text = Text_HeroATK.text;

        // A skill index of 0 means the hero has no skill, and both skill lines then show text
        // 90061 in place of a name and a count.
        if (hero.m_nSkillIndex != 0)
        {
            //스킬명
            SkillClass skill = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);

            Text_HeroSkillName.text = CMData.instance.GetText(90014) + " : " + CMData.instance.GetText(skill.m_nSkillNameSQ);
            Text_HeroSkillNameBG.text = Text_HeroSkillName.text;

            //스킬 충전도
            int nTurn = hero.m_nSkillUseTurn - hero.m_nCurrentSkillTurn;
            Text_HeroSkillTurn.text = CMData.instance.GetText(90026) + " : " + nTurn.ToString();
            Text_HeroSkillTurnBG.text = Text_HeroSkillTurn.text;
        }
        else
        {
            Text_HeroSkillName.text = CMData.instance.GetText(90014) + " : " + CMData.instance.GetText(90061);
            Text_HeroSkillNameBG.text = Text_HeroSkillName.text;

            Text_HeroSkillTurn.text = CMData.instance.GetText(90026) + " : " + CMData.instance.GetText(90061);
            Text_HeroSkillTurnBG.text = Text_HeroSkillTurn.text;
        }
         
    }
}
