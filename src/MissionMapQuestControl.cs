/*
 * Runs a mission map where map buttons 2 to 4 open a quest list popup over a blank background, and
 * picking a quest hands off to the mercenary panel. ShowMissionQuest brings the map on screen at x
 * 0, parks the mercenary panel at WaitUIPosX, hides the popup and registers the map as the current
 * page. Choosing a quest or running StartSceneOutAni moves the map back to WaitUIPosX and
 * deactivates it. The out path also passes this object to the previous page and asks it to start
 * its in animation.
 */
using UnityEngine;

public class MissionMapQuestControl : MonoBehaviour {

    public GameObject QuestListPanel;
    public GameObject BlankBG;
    public GameObject QuestListOBJ;
    public QuestListBTNControl QuestListBTN1;
    public QuestListBTNControl QuestListBTN2;
    public QuestListBTNControl QuestListBTN3;
    public QuestListBTNControl QuestListBTN4;
    public QuestListBTNControl QuestListBTN5;
    GameObject mPrePageObjPointer;
    /// <summary>
    /// World positions of the quest popup for map buttons 2, 3 and 4.
    /// </summary>
    private Vector3 MissionPos2 = new Vector3(156.0f, 128.0f, 0.0f);
    private Vector3 MissionPos3 = new Vector3(-145.0f, 76.0f, 0.0f);
    private Vector3 MissionPos4 = new Vector3(104.0f, -235.0f, 0.0f);
    /// <summary>
    /// Off-screen x used to hide both this map and the mercenary panel.
    /// </summary>
    public float WaitUIPosX = 900.0f;


    public MercenaryPanelControl MercenaryControl;
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (QuestListPanel.active)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
            }
        }
	}
    public void ShowMissionQuest()
    {
        transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
        MercenaryControl.transform.position = new Vector3(WaitUIPosX, MercenaryControl.transform.position.y, MercenaryControl.transform.position.z);
        gameObject.SetActiveRecursively(true);
        SetPanelPos();
        PageManager.instance.SetNowPageObjectPointer(gameObject);
    }
    public void SetPanelPos()
    {
        QuestListOBJ.SetActiveRecursively(false);
        BlankBG.SetActiveRecursively(false);
    }
    public void ResetPanelPos()
    {
        QuestListOBJ.SetActiveRecursively(false);
        BlankBG.SetActiveRecursively(false);
    }
    public void ClickBlankBG()
    {
        BlankBG.SetActiveRecursively(false);
        QuestListOBJ.SetActiveRecursively(false);
    }
    private void SetQuestName(int nIndex)
    {
    }
    /// <summary>
    /// Opens the quest popup for map buttons 2 to 4, chosen by the pressed object's name. Buttons 1
    /// and 5 are ignored before the click sound plays. Any other name still shows the popup and
    /// background without moving or animating them. Button 4 fans the quest buttons the same way as
    /// button 2.
    /// </summary>
    public void ClickDungeonMenu(GameObject obj)
    {
        if (obj.gameObject.name == "MissionBTN1" || obj.gameObject.name == "MissionBTN5")
        {
            return;
        }
        SoundManager.instance.PlaySound("ClickNormal", false);
        BlankBG.SetActiveRecursively(true);
        QuestListOBJ.SetActiveRecursively(true);
        switch (obj.gameObject.name)
        {
            case "MissionBTN2":
                Debug.Log("MissionBTN2");
                SetQuestName(1);
                QuestListOBJ.transform.position = MissionPos2;
                TestMovePos(2);
                QuestListPanel.animation.Play();
                break;
            case "MissionBTN3":
                Debug.Log("MissionBTN3");
                SetQuestName(2);
                QuestListOBJ.transform.position = MissionPos3;
                TestMovePos(3);
                QuestListPanel.animation.Play();
                break;
            case "MissionBTN4":
                Debug.Log("MissionBTN4");
                SetQuestName(3);
                QuestListOBJ.transform.position = MissionPos4;
                TestMovePos(2);
                QuestListPanel.animation.Play();
                break;
        }
    }
    /// <summary>
    /// Lays the five quest buttons in a chevron around QuestListBTN3's x: an index of 2 offsets by
    /// -50 and any other value by +50. With BTN3 at x 0 and index 2, the x values become -100, -50,
    /// 0, -50, -100; only x changes.
    /// </summary>
    public void TestMovePos(int nIndex)//nIndex 2 left,3 right
    {
        float fTemp = 0.0f;
        if (nIndex == 2)
        {
            fTemp = -50.0f;
        }
        else
        {
            fTemp = 50.0f;
        }
        QuestListBTN1.transform.position = new Vector3(QuestListBTN3.transform.position.x + (fTemp * 2), QuestListBTN1.transform.position.y, QuestListBTN1.transform.position.z);
        QuestListBTN2.transform.position = new Vector3(QuestListBTN3.transform.position.x + fTemp, QuestListBTN2.transform.position.y, QuestListBTN2.transform.position.z);
        QuestListBTN3.transform.position = new Vector3(QuestListBTN3.transform.position.x, QuestListBTN3.transform.position.y, QuestListBTN3.transform.position.z);
        QuestListBTN4.transform.position = new Vector3(QuestListBTN3.transform.position.x + fTemp, QuestListBTN4.transform.position.y, QuestListBTN4.transform.position.z);
        QuestListBTN5.transform.position = new Vector3(QuestListBTN3.transform.position.x + (fTemp * 2), QuestListBTN5.transform.position.y, QuestListBTN5.transform.position.z);

    }
    /// <summary>
    /// Ignores which quest was pressed: it hides the map at WaitUIPosX, opens the mercenary list
    /// and deactivates this object.
    /// </summary>
    public void ClickQuest(GameObject obj)
    {
        SoundManager.instance.PlaySound("ClickNormal", false);
        transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
        MercenaryControl.ShowMercenaryListUI();
        gameObject.SetActiveRecursively(false);
    }

    public void SetPrePageObjPointer(GameObject prepage)
    {
        mPrePageObjPointer = prepage;
    }
    public void StartSceneInAni()
    {
        PageManager.instance.SetNowPageObjectPointer(gameObject);
    }

    public void StartSceneOutAni()
    {
        transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
        ResetPanelPos();
        Debug.Log("StartSceneOutAni");
        if (mPrePageObjPointer != null)
        {
            Debug.Log("Common menu -> prepage name : " + mPrePageObjPointer.name);
            // The previous page receives this object through SetPrePageObjPointer before its
            // StartSceneInAni runs.
            mPrePageObjPointer.SendMessage("SetPrePageObjPointer", gameObject);
            mPrePageObjPointer.SendMessage("StartSceneInAni");
        }
        // Deactivation comes last, after the messages that pass this object along.
        gameObject.SetActiveRecursively(false);
    }
}
