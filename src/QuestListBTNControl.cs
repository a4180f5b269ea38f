/*
 * Fills one quest row button from a QuestClass. It writes the mana cost, the localized name and
 * the stage count to each label and its BG twin. It picks the row sprites and status icons by
 * whether the quest's mission has type "S".
 */
using UnityEngine;

public class QuestListBTNControl : MonoBehaviour {

	public UILabel QuestName;
	public UILabel ManaValue;
	public UILabel StageValue;

	public UILabel QuestNameBG;
	public UILabel ManaValueBG;
	public UILabel StageValueBG;
	
	public UISprite ClearIcon;
	public UISprite NewIcon;
	
	public UISlicedSprite MissionBG;
	public UISlicedSprite ManaValueBGSpr;
	public UISlicedSprite StageValueBGSpr;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetQuest(QuestClass quest)
	{
		// A positive m_nEnterMana on the event mission is shown as the cost. Otherwise, or with no
		// event mission, the quest's m_nUseMana is shown; for example, enter mana 0 and use mana
		// 12 gives "Mana : 12".
		EventMissionClass eventmission = MissionQuestManager.instance.GetEventMission(quest.m_nMIS_SQ);
		if(eventmission != null)
		{
			if( eventmission.m_nEnterMana > 0)
			{
				ManaValue.text = "Mana : " + eventmission.m_nEnterMana.ToString();
			}
			else
			{
				ManaValue.text = "Mana : " + quest.m_nUseMana.ToString();
			}
		}
		else
		{
			ManaValue.text = "Mana : " + quest.m_nUseMana.ToString();
		}
			
		ManaValueBG.text = ManaValue.text;
		
		
		QuestName.text = CMData.instance.GetText(quest.m_nNameSQ);
		QuestNameBG.text = QuestName.text;
		
		StageValue.text = "Stage : " + quest.m_nStageCount.ToString();
		StageValueBG.text = StageValue.text;
		
		MyQuestClass myQuest = MissionQuestManager.instance.GetMyQuest(quest.m_nQST_SQ);
		MissionClass mission = MissionQuestManager.instance.GetMission(quest.m_nMIS_SQ);
		
		
		// The button's normal, hover and pressed sprites change together with MissionBG, so a
		// pressed row keeps the same sprite family.
		if(mission.m_sType == "S")
		{
			UIImageButton btn = this.GetComponent("UIImageButton") as UIImageButton;
			MissionBG.spriteName = "list02";
			btn.normalSprite = "list02";
			btn.hoverSprite = "list02";
			btn.pressedSprite = "list02_over";
			
			ManaValueBGSpr.spriteName = "list02_box";
			StageValueBGSpr.spriteName = "list02_box";
		}
		else
		{
			UIImageButton btn = this.GetComponent("UIImageButton") as UIImageButton;
			MissionBG.spriteName = "list";
			btn.normalSprite = "list";
			btn.hoverSprite = "list";
			btn.pressedSprite = "list_over";
			
			ManaValueBGSpr.spriteName = "list_box";
			StageValueBGSpr.spriteName = "list_box";
		}
		
		// Both icons are hidden first, so a reused button drops the previous quest's state.
		// Non-"S" rows show New when the player has no quest record and Clear when its state is
		// "CLR".
		if(mission.m_sType == "S")
		{
			ClearIcon.gameObject.SetActiveRecursively(false);
			NewIcon.gameObject.SetActiveRecursively(false);
		}
		else
		{
			ClearIcon.gameObject.SetActiveRecursively(false);
			NewIcon.gameObject.SetActiveRecursively(false);
			if(myQuest == null)
			{
				NewIcon.gameObject.SetActiveRecursively(true); 	
			}
			else
			{
				if(myQuest.m_sState == "CLR")
				{
					ClearIcon.gameObject.SetActiveRecursively(true);	
				}
			}
		}
		
	}
}
