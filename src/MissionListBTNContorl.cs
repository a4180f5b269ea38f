/*
 * Fills one row of a mission list. SetMission picks the row's sprite family by mission type, asks
 * MissionQuestManager for the mission's event, special and player records, and writes the reward
 * text, remaining-time text and new/clear icons. Each visible label has a BG twin that is given
 * the same text after every change. When the remaining time comes in seconds, the time helpers
 * store an end time and raise m_bStartMin. Update then redraws a minutes:seconds countdown each
 * frame until that end passes, and finally clears and hides the reward and time boxes.
 */
using System;
using UnityEngine;

public class MissionListBTNContorl : MonoBehaviour
{
    public UILabel MissionName;
    public UILabel MissionNameBG;

    public UILabel MissionBosang;
    public UILabel MissionBosangBG;

    public UILabel EventTime;
    public UILabel EventTimeTextBG;

    public UISprite MissionSpr;
	public GameObject NewIcon;
	public GameObject ClearIcon;

	public UISlicedSprite BosangBG;
    public UISlicedSprite EventTimeBG;

	/// <summary>
	/// Raised only by the "S" branch of the time helpers. Lowered at the start of SetMission and
	/// when the countdown expires. Update reads end only while this is true.
	/// </summary>
	bool m_bStartMin;

	public UISlicedSprite MissionBG;

	/// <summary>
	/// Local clock time at which the countdown reaches zero.
	/// </summary>
	DateTime end;

	/// <summary>
	/// Gives every label the game's main font.
	/// </summary>
	void Start()
	{
		MissionName.font = GameManager.instance.MainFont;
		MissionNameBG.font = GameManager.instance.MainFont;
		MissionBosang.font = GameManager.instance.MainFont;
		MissionBosangBG.font = GameManager.instance.MainFont;
		EventTime.font = GameManager.instance.MainFont;
		EventTimeTextBG.font = GameManager.instance.MainFont;
		EventTime.font = GameManager.instance.MainFont;
	}

	void Update()
	{
		if(m_bStartMin)
		{
			TimeSpan span = end.Subtract(DateTime.Now);
			// This is the difference of two clock reads, about zero, so the first branch runs
			// while time is still left.
			TimeSpan span2 = DateTime.Now.Subtract(DateTime.Now);

			if (span.CompareTo(span2) > 0)
			{
				// Example: 125 seconds left shows "2 : 5". Seconds are not zero-padded, and
				// Minutes drops whole hours, so 3700 seconds shows "1 : 40".
				EventTime.text = CMData.instance.GetText(90093) + " " + span.Minutes.ToString() + " : " + span.Seconds.ToString();
				EventTimeTextBG.text = EventTime.text;
			}
			else
			{
				// On expiry the reward and time boxes are emptied and hidden, and the flag stops
				// further ticks.
				MissionBosang.text = string.Empty;
				MissionBosangBG.text = string.Empty;
				BosangBG.gameObject.SetActiveRecursively(false);
				
				EventTime.text = string.Empty;
				EventTimeTextBG.text = string.Empty;
				EventTimeBG.gameObject.SetActiveRecursively(false);
				m_bStartMin = false;

				//End Event
			}
		}
	}

    /// <summary>
    /// Picks the reward text by rule code. RWD_03 to RWD_05 fill the template with a rate divided
    /// by 100, so a gold rate of 150 becomes "1.5". An unknown code leaves MissionBosang's earlier
    /// text, which is still copied to the BG label.
    /// </summary>
    private void SetRuleText(EventMissionClass EvtMission, MissionClass mission)
    {
        if (EvtMission.m_sRule == "RWD_01")
        {
            MissionBosang.text = CMData.instance.GetText(EvtMission.m_nEvt_nm_sq);
        }
        else if (EvtMission.m_sRule == "RWD_02")
        {
            MissionBosang.text = CMData.instance.GetText(EvtMission.m_nEvt_nm_sq);
        }
        else if (EvtMission.m_sRule == "RWD_03")
        {
            MissionBosang.text = string.Format(CMData.instance.GetText(EvtMission.m_nEvt_nm_sq), (EvtMission.m_nEvt_gold_rate / 100f).ToString());
        }
        else if (EvtMission.m_sRule == "RWD_04")
        {
            MissionBosang.text = string.Format(CMData.instance.GetText(EvtMission.m_nEvt_nm_sq), (EvtMission.m_nEvt_exp_rate / 100f).ToString());
        }
        else if (EvtMission.m_sRule == "RWD_05")
        {
            MissionBosang.text = string.Format(CMData.instance.GetText(EvtMission.m_nEvt_nm_sq), (EvtMission.m_nEvt_drop_rate / 100f).ToString());
        }
        else if(EvtMission.m_sRule == "DSC_M")
        {
            MissionBosang.text = CMData.instance.GetText(EvtMission.m_nEvt_nm_sq);
        }

        MissionBosangBG.text = MissionBosang.text;
    }

	/// <summary>
	/// Code "S" starts a live countdown, while "M", "H" and "D" fill a minute, hour or day template
	/// with the count. Any other code leaves EventTime unchanged.
	/// </summary>
	private void RemainEvtTime(EventMissionClass EvtMission)
	{
		if (EvtMission.m_sRemain_cd == "S")
		{
			m_bStartMin = true;

			// Example: 125 seconds gives min 2 and sec 5. Larger minute values are also accepted,
			// because TimeSpan normalises them into hours.
			int min = EvtMission.m_nRemain_time / 60;
			int sec = EvtMission.m_nRemain_time % 60;

			TimeSpan ts = new TimeSpan(0, min, sec);
			end = DateTime.Now.Add(ts);

			// This first shows the raw second count; Update replaces it with minutes:seconds on
			// the next frame.
			EventTime.text = CMData.instance.GetText(90093) + " " + EvtMission.m_nRemain_time;
		}
		else if (EvtMission.m_sRemain_cd == "M")
		{
			EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90096),EvtMission.m_nRemain_time);
		}
		else if (EvtMission.m_sRemain_cd == "H")
		{
			EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90095), EvtMission.m_nRemain_time);
		}
		else if (EvtMission.m_sRemain_cd == "D")
		{
			EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90094), EvtMission.m_nRemain_time);
		}
        EventTimeTextBG.text = EventTime.text;
	}

    /// <summary>
    /// Mirrors RemainEvtTime but reads the special-mission record.
    /// </summary>
    private void RemainSPTime(SpecialMissionClass SPMission)
	{
        if (SPMission.m_sRemain_cd == "S")
        {
            m_bStartMin = true;

            int min = SPMission.m_nRemain_time / 60;
            int sec = SPMission.m_nRemain_time % 60;

            TimeSpan ts = new TimeSpan(0, min, sec);
            end = DateTime.Now.Add(ts);

            EventTime.text = CMData.instance.GetText(90093) + " " + SPMission.m_nRemain_time;
        }
        else if (SPMission.m_sRemain_cd == "M")
        {
			EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90096), SPMission.m_nRemain_time);
        }
        else if (SPMission.m_sRemain_cd == "H")
        {
			EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90095), SPMission.m_nRemain_time);
        }
        else if (SPMission.m_sRemain_cd == "D")
        {
			EventTime.text = CMData.instance.GetText(90093) + " " + string.Format(CMData.instance.GetText(90094), SPMission.m_nRemain_time);
        }
        EventTimeTextBG.text = EventTime.text;
	}

	public void SetMission(MissionClass mission)
	{
		// Resetting first stops a countdown left from a mission previously shown in this row from
		// continuing.
		m_bStartMin = false;
		// Type "S" rows use the list02 sprite family, and other types use list.
		if (mission.m_sType == "S")
		{
			UIImageButton comp = this.GetComponent("UIImageButton") as UIImageButton;
			MissionBG.spriteName = "list02";

			comp.normalSprite = "list02";
			comp.hoverSprite = "list02";
			comp.pressedSprite = "list02_over";

			BosangBG.spriteName = "list02_box";
			EventTimeBG.spriteName = "list02_box";
		}
		else
		{
			UIImageButton comp = this.GetComponent("UIImageButton") as UIImageButton;
			MissionBG.spriteName = "list";

			comp.normalSprite = "list";
			comp.hoverSprite = "list";
			comp.pressedSprite = "list_over";

			BosangBG.spriteName = "list_box"; 
			EventTimeBG.spriteName = "list_box";
		}
		//이벤트 미션
		EventMissionClass EvtMission = MissionQuestManager.instance.GetEventMission(mission.m_nMIS_SQ);
		// With an event, the reward box is shown. Special missions take their time from the
		// special record, and others from the event record.
		if (EvtMission != null)
        {
            SetRuleText(EvtMission, mission);
			BosangBG.gameObject.SetActiveRecursively(true); 
						
            if (mission.m_sType == "S")
            {
                SpecialMissionClass SPMission = MissionQuestManager.instance.GetSPMission(mission.m_nMIS_SQ);
                RemainSPTime(SPMission); 
            }
            else
            {
                RemainEvtTime(EvtMission); 
            }
            EventTimeBG.gameObject.SetActiveRecursively(true);
		}
		else
		{
			MissionBosang.text = string.Empty;
			MissionBosangBG.text = string.Empty;
			BosangBG.gameObject.SetActiveRecursively(false);

			// Without an event, a special mission still shows its remaining time, while other
			// types clear and hide the time box.
			if (mission.m_sType == "S")
			{
                SpecialMissionClass SPMission = MissionQuestManager.instance.GetSPMission(mission.m_nMIS_SQ);
                RemainSPTime(SPMission);
			}
			else
			{
                EventTime.text = string.Empty;
                EventTimeTextBG.text = string.Empty;
                EventTimeBG.gameObject.SetActiveRecursively(false);
			}
        }

		MissionName.text = CMData.instance.GetText(mission.m_nNameSQ);
		MissionNameBG.text = MissionName.text;
		MissionSpr.spriteName = mission.m_sMissionTagID;

		MyMissionClass myMission = MissionQuestManager.instance.GetMyMission(mission.m_nMIS_SQ);

        // Special missions never show the new or clear icon. Other missions show New when there is
        // no player record and Clear when its state is "CLR".
        if (mission.m_sType == "S")
        {
            ClearIcon.SetActiveRecursively(false);
            NewIcon.SetActiveRecursively(false);
        }
        else
        {
            ClearIcon.SetActiveRecursively(false);
            NewIcon.SetActiveRecursively(false);

            if (myMission == null)
            {
                NewIcon.SetActiveRecursively(true);
            }
            else if (myMission.m_sState == "CLR")
            {
                ClearIcon.SetActiveRecursively(true);
            }
        }
	}
}
