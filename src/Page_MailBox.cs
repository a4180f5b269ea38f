/*
 * Drives a mailbox page in a Unity scene: a title menu with two counted buttons, a normal-mail
 * list kept in memory and in the local TBMB_MAILBOX table, and a gift list built straight from
 * server replies. SetMenu stores a menu key, and ChangePage either slides the current view out or,
 * once SeanOutAniEnd has torn that view down, builds the view for the key. Row buttons call back
 * with their GameObject. The handler saves the mail number and row index in the mReserve fields
 * and starts one guarded server call, and the named Receive method then uses those fields to
 * update the table, the cache, the rows and the player totals.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Data;
using MailMethod;

public class Page_MailBox : MonoBehaviour
{
    private static Page_MailBox s_instance = null;
    /// <summary>
    /// Finds the scene's Page_MailBox the first time it is read and caches it in s_instance. If
    /// none exists it logs and returns null, and it searches again on the next read. Other pages
    /// reach this one through it, and ChangePage also goes through it for the "gomainpage_mail"
    /// key.
    /// </summary>
    public static Page_MailBox instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType(typeof(Page_MailBox)) as Page_MailBox;
                if (s_instance == null)
                {
                    Debug.Log("Fail to get ServerManager Manager Instance");
                }
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Key of the view to build next. ChangePage compares it against fixed strings such as
    /// "mailbox", "giftbox", "giftbox_popup" and "title"; any other value, the empty string
    /// included, builds nothing.
    /// </summary>
    private string mMenuName = null;
    /// <summary>
    /// Normal mails known on this device, in the order they were loaded or appended. GetMailData
    /// replaces it from the table, InsertMail appends to it and In_MailDelete removes from it. The
    /// title menu's counts and the normal list's rows are both taken from it.
    /// </summary>
    public List<Mail> mData_MailList = new List<Mail>();
    /// <summary>
    /// Clipping panel that holds the row buttons of the current view. A new one is instantiated for
    /// each view and destroyed when that view is torn down.
    /// </summary>
    private GameObject mObjListParent = null;
    /// <summary>
    /// On-screen row objects in display order. A row's position here must equal the index its
    /// Obj_MailListBtn stores, because the delete and gift handlers remove
    /// mObjList[mReserve_ObjListIndex] and then renumber the rows that remain.
    /// </summary>
    private List<GameObject> mObjList = null;


    /// <summary>
    /// Gift-list background. Its two buttons are made its children, so destroying it at teardown
    /// removes them too.
    /// </summary>
    private GameObject mimg_GiftListBG = null;
    private Controller_Button mBtn_GiftAllReceive = null;
    private Controller_Button mBtn_GiftPopupClose = null;

    /// <summary>
    /// Title bar of the current view. ChangePage treats a non-null value as a view on screen, which
    /// must slide out before the next view is built.
    /// </summary>
    private GameObject mObj_PageTitle = null;
    public GameObject mObj_ListParent = null;
    public Obj_MailListBtn mObj_MailListBtnPrefab = null;
    public GameObject mObj_PageNumInfo = null;
    /// <summary>
    /// Popups set up in the scene. The retry/cancel popup appears when a reply string is empty, the
    /// ok popup shows error messages, and the yes/no popup confirms a mail delete.
    /// </summary>
    public Obj_Popup mObj_ErrorPopup_retrycancel = null;
    public Obj_Popup mObj_WaitingPopup_ok = null;
    public Obj_Popup mObj_ConfirmPopup_yesno = null;
    public UILabel mlb_PageNum_Previous = null;
    public UILabel mlb_PageNum_Now = null;
    public UILabel mlb_PageNum_Next = null;

    public GameObject mObj_PrePage = null;
    public GameObject mObj_Title = null;
    /// <summary>
    /// Shows a mail's contents, and also the server's mail_msg text after gifts are taken.
    /// </summary>
    public Obj_MailPopup mObj_MailPopup = null;

    private string mPageMode = null;
    private GameObject mPrePageObjPointer = null;

    public Page_Gacha mPageGacha = null;
    /// <summary>
    /// Set just before each guarded server request and cleared at the top of the matching Receive
    /// handler. A second tap while a request is pending therefore returns without sending another.
    /// </summary>
    private bool misServerCall = false;
    /// <summary>
    /// True from the start of SeaneInOutAni until the title tween's completion callback. While it
    /// is true, ChangePage destroys the current view at once instead of sliding it out.
    /// </summary>
    public bool mIsAni = false;
    /// <summary>
    /// Mail number, or a comma-separated list of numbers for receive-all, saved by the row handlers
    /// before a server call. The matching reply handler reads it again, which may happen after a
    /// confirm popup.
    /// </summary>
    private string mReserve_DeleteMailsq = null;
    /// <summary>
    /// Row index saved together with mReserve_DeleteMailsq. The reply handlers destroy mObjList at
    /// this index.
    /// </summary>
    private int mReserve_ObjListIndex;

    /// <summary>
    /// Set to true only after a successful receive-all reply. Nothing in this class sets it back.
    /// </summary>
    public bool bAllRead = false;

    // Use this for initialization
    void Awake()
    {
        // The list must exist before any view is built or torn down, because ChangePage and
        // SeanOutAniEnd call Clear on it without a null check.
        mObjList = new List<GameObject>();

    }

    /// <summary>
    /// Turns a JSON value into text for a single-quoted SQL literal by doubling each quote. A
    /// subject O'Neil becomes O''Neil and sits in the statement as 'O''Neil'. Numeric columns don't
    /// pass through here; they go through CMFunction.GetJsonStringToInt.
    /// </summary>
    private static string SqlText(JsonData value)
    {
        return value.ToString().Replace("'", "''");
    }

    /// <summary>
    /// Takes a server reply holding mail_data, writes each mail into TBMB_MAILBOX with READ_YN 'N',
    /// and appends a matching Mail to mData_MailList. mail_data may be an array, written inside one
    /// transaction, or a single object, written with one statement. A reply without the text
    /// mail_data changes nothing, and the caller decides what to show afterwards.
    /// </summary>
    private void InsertMail(string result)
    {
        JsonData jsonObject = JsonMapper.ToObject(result);
        if (result != System.String.Empty)
        {
            dbAccess db = dbAccess.instance;
            string insertMail = string.Empty;

            // The test is on the raw reply text, so it is true whenever the characters mail_data
            // appear anywhere in the reply.
            if (result.Contains("mail_data") == true)
            {
                if (jsonObject["mail_data"].IsArray == true)
                {   // array
                    // All rows of the array are written between BeginTransaction and
                    // EndTransaction. EndTransaction is reached only after the loop finishes
                    // without an exception.
                    db.BeginTransaction();
                    for (int i = 0; i < jsonObject["mail_data"].Count; i++)
                    {
                        // INSERT OR REPLACE replaces an existing row that conflicts on a unique
                        // key instead of failing. The value list follows the column list position
                        // by position: integers go in unquoted, text goes through SqlText inside
                        // quotes, and READ_YN gets a literal 'N', so a mail stored here starts
                        // unread.
                        insertMail = "INSERT OR REPLACE INTO TBMB_MAILBOX ( "
                                                                            + "MAIL_SQ, "
                                                                            + "MAIL_TYPE, "
                                                                            + "SEND_TYPE, "
                                                                            + "MAIL_SUBJECT, "
                                                                            + "MAIL_CONTENT, "
                                                                            + "GIFT_CRYSTAL, "
                                                                            + "GIFT_GOLD, "
                                                                            + "GIFT_POINT, "
                                                                            + "GIFT_HRO_SQ, "
                                                                            + "SEND_MEM_CD, "
                                                                            + "SEND_MEM_NNM, "
                                                                            + "SEND_MEM_EXP_SQ, "
                                                                            + "LDR_HRO_SQ, "
                                                                            + "CURR_LV, "
                                                                            + "CURR_EXP, "
                                                                            + "MAX_EXP, "
                                                                            + "CURR_SKL_LV, "
                                                                            + "CURR_COST, "
                                                                            + "CURR_HP, "
                                                                            + "CURR_ATK, "
                                                                            + "CURR_HEAL, "
                                                                            + "READ_YN, "
                                                                            + "SEND_DTTM "
                                                                            + ") VALUES ( "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["mail_sq"].ToString()) + ", '"
                                                                            + SqlText(jsonObject["mail_data"][i]["mail_type"]) + "', '"
                                                                            + SqlText(jsonObject["mail_data"][i]["send_type"]) + "', '"
                                                                            + SqlText(jsonObject["mail_data"][i]["mail_subject"]) + "', '"
                                                                            + SqlText(jsonObject["mail_data"][i]["mail_content"]) + "', "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_crystal"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_gold"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_point"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_hro_sq"].ToString()) + ", '"
                                                                            + SqlText(jsonObject["mail_data"][i]["mem_cd"]) + "', '"
                                                                            + SqlText(jsonObject["mail_data"][i]["mem_nnm"]) + "', "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["mem_exp_sq"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["hro_sq"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_lv"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_exp"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["max_exp"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_skl_lv"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_cost"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_hp"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_atk"].ToString()) + ", "
                                                                            + CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_heal"].ToString())
                                                                            + ", 'N', '"
                                                                            + SqlText(jsonObject["mail_data"][i]["send_dttm"]) + "')";
                        Debug.Log("InsertMail quary : " + insertMail);
                        // BasicQuery returns a reader even for an insert. It is closed right away,
                        // as every BasicQuery result in this class is, before the next statement
                        // runs.
                        IDataReader reader = db.BasicQuery(insertMail);
                        reader.Close();

                        // The in-memory copy is built from the same JSON fields, so the cached
                        // list holds what was just written. It is appended; no older entry is
                        // replaced.
                        Mail mail = new Mail();
                        mail.mMail_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["mail_sq"].ToString());
                        mail.mMail_Type = jsonObject["mail_data"][i]["mail_type"].ToString();
                        mail.mSend_Type = jsonObject["mail_data"][i]["send_type"].ToString();
                        mail.mMail_Subject = jsonObject["mail_data"][i]["mail_subject"].ToString();
                        mail.mMail_Content = jsonObject["mail_data"][i]["mail_content"].ToString();
                        mail.mGift_Crystal = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_crystal"].ToString());
                        mail.mGift_Gold = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_gold"].ToString());
                        mail.mGift_Point = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_point"].ToString());
                        mail.mGift_HRO_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_hro_sq"].ToString());
                        mail.mSend_Mem_CD = jsonObject["mail_data"][i]["mem_cd"].ToString();
                        mail.mSend_Mem_Nnm = jsonObject["mail_data"][i]["mem_nnm"].ToString();
                        mail.mSend_Mem_Exp_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["mem_exp_sq"].ToString());
                        mail.mLeader_HRO_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["hro_sq"].ToString());
                        mail.mLeader_Curr_Lv = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_lv"].ToString());
                        mail.mLeader_Curr_Exp = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_exp"].ToString());
                        mail.mLeader_Max_Exp = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["max_exp"].ToString());
                        mail.mLeader_Curr_Skill_lv = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_skl_lv"].ToString());
                        mail.mLeader_Curr_Cost = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_cost"].ToString());
                        mail.mLeader_Curr_HP = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_hp"].ToString());
                        mail.mLeader_Curr_ATK = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_atk"].ToString());
                        mail.mLeader_Curr_Heal = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_heal"].ToString());
                        mail.mMailRead = "N";
                        mail.mMailReceiveDTTM = jsonObject["mail_data"][i]["send_dttm"].ToString();
                        mData_MailList.Add(mail);
                    }

                    db.EndTransaction();
                }
                else
                {
                    //insert
                    insertMail = "INSERT OR REPLACE INTO TBMB_MAILBOX ( "
                                                                        + "MAIL_SQ, "
                                                                        + "MAIL_TYPE, "
                                                                        + "SEND_TYPE, "
                                                                        + "MAIL_SUBJECT, "
                                                                        + "MAIL_CONTENT, "
                                                                        + "GIFT_CRYSTAL, "
                                                                        + "GIFT_GOLD, "
                                                                        + "GIFT_POINT, "
                                                                        + "GIFT_HRO_SQ, "
                                                                        + "SEND_MEM_CD, "
                                                                        + "SEND_MEM_NNM, "
                                                                        + "SEND_MEM_EXP_SQ, "
                                                                        + "LDR_HRO_SQ, "
                                                                        + "CURR_LV, "
                                                                        + "CURR_EXP, "
                                                                        + "MAX_EXP, "
                                                                        + "CURR_SKL_LV, "
                                                                        + "CURR_COST, "
                                                                        + "CURR_HP, "
                                                                        + "CURR_ATK, "
                                                                        + "CURR_HEAL, "
                                                                        + "READ_YN, "
                                                                        + "SEND_DTTM "
                                                                        + ") VALUES ( "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["mail_sq"].ToString()) + ", '"
                                                                        + SqlText(jsonObject["mail_data"]["mail_type"]) + "', '"
                                                                        + SqlText(jsonObject["mail_data"]["send_type"]) + "', '"
                                                                        + SqlText(jsonObject["mail_data"]["mail_subject"]) + "', '"
                                                                        + SqlText(jsonObject["mail_data"]["mail_content"]) + "', "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["gift_crystal"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["gift_gold"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["gift_point"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["gift_hro_sq"].ToString()) + ", '"
                                                                        + SqlText(jsonObject["mail_data"]["mem_cd"]) + "', '"
                                                                        + SqlText(jsonObject["mail_data"]["mem_nnm"]) + "', "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["mem_exp_sq"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["hro_sq"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_lv"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_exp"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["max_exp"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_skl_lv"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_cost"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_hp"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_atk"].ToString()) + ", "
                                                                        + CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_heal"].ToString())
                                                                        + ", 'N', '"
                                                                        + SqlText(jsonObject["mail_data"]["send_dttm"]) + "')";

                    // Single-object form: the same statement without a transaction.
                    Debug.Log("InsertMail quary : " + insertMail);
                    IDataReader reader = db.BasicQuery(insertMail);
                    reader.Close();

                    Mail mail = new Mail();
                    mail.mMail_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["mail_sq"].ToString());
                    mail.mMail_Type = jsonObject["mail_data"]["mail_type"].ToString();
                    mail.mSend_Type = jsonObject["mail_data"]["send_type"].ToString();
                    mail.mMail_Subject = jsonObject["mail_data"]["mail_subject"].ToString();
                    mail.mMail_Content = jsonObject["mail_data"]["mail_content"].ToString();
                    mail.mGift_Crystal = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["gift_crystal"].ToString());
                    mail.mGift_Gold = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["gift_gold"].ToString());
                    mail.mGift_Point = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["gift_point"].ToString());
                    mail.mGift_HRO_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["gift_hro_sq"].ToString());
                    mail.mSend_Mem_CD = jsonObject["mail_data"]["mem_cd"].ToString();
                    mail.mSend_Mem_Nnm = jsonObject["mail_data"]["mem_nnm"].ToString();
                    mail.mSend_Mem_Exp_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["mem_exp_sq"].ToString());
                    mail.mLeader_HRO_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["hro_sq"].ToString());
                    mail.mLeader_Curr_Lv = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_lv"].ToString());
                    mail.mLeader_Curr_Exp = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_exp"].ToString());
                    mail.mLeader_Max_Exp = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["max_exp"].ToString());
                    mail.mLeader_Curr_Skill_lv = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_skl_lv"].ToString());
                    mail.mLeader_Curr_Cost = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_cost"].ToString());
                    mail.mLeader_Curr_HP = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_hp"].ToString());
                    mail.mLeader_Curr_ATK = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_atk"].ToString());
                    mail.mLeader_Curr_Heal = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["curr_heal"].ToString());
                    // This branch also copies ad_hp, ad_atk and ad_heal into the Mail; the array
                    // branch does not set those fields.
                    mail.mLeader_Ad_HP = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["ad_hp"].ToString());
                    mail.mLeader_Ad_ATK = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["ad_atk"].ToString());
                    mail.mLeader_Ad_Heal = CMFunction.GetJsonStringToInt(jsonObject["mail_data"]["ad_heal"].ToString());

                    mail.mMailRead = "N";
                    mail.mMailReceiveDTTM = jsonObject["mail_data"]["send_dttm"].ToString();
                    mData_MailList.Add(mail);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds mData_MailList from every row of TBMB_MAILBOX. The reader's column indices follow
    /// the SELECT list, so a column added or moved there must be matched in the GetInt32 and
    /// GetString calls.
    /// </summary>
    public void GetMailData()
    {
        mData_MailList.Clear();

        dbAccess db = dbAccess.instance;
        string select = string.Empty;

        select = "SELECT MAIL_SQ, MAIL_TYPE, SEND_TYPE, MAIL_SUBJECT, MAIL_CONTENT, GIFT_CRYSTAL, GIFT_GOLD, GIFT_POINT, GIFT_HRO_SQ, SEND_MEM_CD, SEND_MEM_NNM, SEND_MEM_EXP_SQ, LDR_HRO_SQ, CURR_LV, CURR_EXP, MAX_EXP, CURR_SKL_LV, CURR_COST, CURR_HP, CURR_ATK, CURR_HEAL, AD_HP, AD_ATK, AD_HEAL, READ_YN, SEND_DTTM FROM TBMB_MAILBOX ";

        Debug.Log("GetMailData : " + select);

        //read data
        Debug.Log("GetMailData -> db connect");
        IDataReader reader = db.BasicQuery(select);

        while (reader.Read())
        {
            Debug.Log("while (reader.Read()) {" + reader.ToString());
            Mail mail = new Mail();
            mail.mMail_SQ = reader.GetInt32(0);
            mail.mMail_Type = reader.GetString(1);
            mail.mSend_Type = reader.GetString(2);
            mail.mMail_Subject = reader.GetString(3);
            mail.mMail_Content = reader.GetString(4);
            mail.mGift_Crystal = reader.GetInt32(5);
            mail.mGift_Gold = reader.GetInt32(6);
            mail.mGift_Point = reader.GetInt32(7);
            mail.mGift_HRO_SQ = reader.GetInt32(8);
            mail.mSend_Mem_CD = reader.GetString(9);
            mail.mSend_Mem_Nnm = reader.GetString(10);
            mail.mSend_Mem_Exp_SQ = reader.GetInt32(11);
            mail.mLeader_HRO_SQ = reader.GetInt32(12);
            mail.mLeader_Curr_Lv = reader.GetInt32(13);
            mail.mLeader_Curr_Exp = reader.GetInt32(14);
            mail.mLeader_Max_Exp = reader.GetInt32(15);
            mail.mLeader_Curr_Skill_lv = reader.GetInt32(16);
            mail.mLeader_Curr_Cost = reader.GetInt32(17);
            mail.mLeader_Curr_HP = reader.GetInt32(18);
            mail.mLeader_Curr_ATK = reader.GetInt32(19);
            mail.mLeader_Curr_Heal = reader.GetInt32(20);
            // The three AD columns may hold NULL, which is read as 0. Every other column is read
            // without a NULL check.
            mail.mLeader_Ad_HP = reader.IsDBNull(21) ? 0 : reader.GetInt32(21);
            mail.mLeader_Ad_ATK = reader.IsDBNull(22) ? 0 : reader.GetInt32(22);
            mail.mLeader_Ad_Heal = reader.IsDBNull(23) ? 0 : reader.GetInt32(23);
            mail.mMailRead = reader.GetString(24);
            mail.mMailReceiveDTTM = reader.GetString(25);

            mData_MailList.Add(mail);
        }

        reader.Close();
    }

    /// <summary>
    /// Deletes the mails named in a comma-separated string from the table and from the cached list.
    /// For the SQL, only pieces that parse as integers are kept and printed again: "12, 7" gives
    /// "12,7" and the statement DELETE ... IN (12,7).
    /// </summary>
    public void In_MailDelete(string mailsq)
    {
        string mailDelete = string.Empty;

        List<string> safeSq = new List<string>();
        foreach (string sq in mailsq.Split(','))
        {
            int parsedSq;
            if (int.TryParse(sq.Trim(), out parsedSq))
                safeSq.Add(parsedSq.ToString());
        }

        mailDelete = "DELETE FROM TBMB_MAILBOX WHERE MAIL_SQ IN (" + string.Join(",", safeSq.ToArray()) + ")";

        dbAccess db = dbAccess.instance;

        IDataReader reader = db.BasicQuery(mailDelete);
        reader.Close();

        // The cache is matched against each piece of the original string. For each number only the
        // first matching entry is removed, and then the inner loop stops.
        string[] msgsq = mailsq.Split(',');

        for (int i = 0; i < msgsq.Length; i++)
        {
            for (int j = 0; j < mData_MailList.Count; j++)
            {
                if (mData_MailList[j].mMail_SQ == int.Parse(msgsq[i]))
                {
                    mData_MailList.RemoveAt(j);
                    break;
                }
            }
        }
    }

    //in game new
    public void MailDeleteAll(string mailsq)
    {
        string mailDelete = string.Empty;
        // Empties TBMB_MAILBOX and the cached list together, so GetMailData and the title counts
        // see no mail afterwards.
        mailDelete = "DELETE FROM TBMB_MAILBOX";

        dbAccess db = dbAccess.instance;
        IDataReader reader = db.BasicQuery(mailDelete);
        reader.Close();

        mData_MailList.Clear();
    }

    /// <summary>
    /// Counts cached mails whose send type is anything other than "T". The count is shown on the
    /// first title button.
    /// </summary>
    private int GetNormalMailCount()
    {
        int count = 0;
        foreach (Mail mail in mData_MailList)
        {
            if (mail.mSend_Type != "T")
                count++;
        }

        return count;
    }

    /// <summary>
    /// Counts cached mails whose send type is exactly "T", shown on the second title button. Both
    /// counts come from mData_MailList, not from the server.
    /// </summary>
    private int GetGiftMailCount()
    {
        int count = 0;
        foreach (Mail mail in mData_MailList)
        {
            if (mail.mSend_Type == "T")
                count++;
        }

        return count;
    }

    /// <summary>
    /// Entry point for switching views. The key is stored first because ChangePage may only slide
    /// the old view out now and read the key again later, from SeanOutAniEnd.
    /// </summary>
    public void SetMenu(string menu)
    {
        mMenuName = menu;
        ChangePage();
    }

    /// <summary>
    /// Builds the view for mMenuName, in two passes when a view is already showing. The first pass
    /// starts the slide-out and returns. SeanOutAniEnd then tears the view down and calls back
    /// here; mObj_PageTitle is null by then, so the branch chain runs. Keys beginning with
    /// gomainpage_ hand control to another page instead of building anything here.
    /// </summary>
    public void ChangePage()
    {
        // During a slide the view is destroyed at once, so a second tween is never stacked on it.
        // With mObj_PageTitle now null, the code falls through and builds the new view straight
        // away.
        if (mIsAni == true)
        {
            Destroy(mObj_PageTitle);
            mObj_PageTitle = null;

            if (mObjListParent != null)
            {
                Destroy(mObjListParent);
            }
            mObjList.Clear();

            if (mimg_GiftListBG != null)
                Destroy(mimg_GiftListBG);
        }



        // A view is on screen, so it slides out. The new view is built only when the title tween
        // completes.
        if (mObj_PageTitle != null)
        {
            SeaneInOutAni(false);
            return;
        }

        if (mMenuName == "mailbox")
        {
            ShowMenu_NormalMailList();
        }
        else if (mMenuName == "giftbox")
        {
            ShowMenu_GiftMailList(false);
        }
        else if (mMenuName == "giftbox_popup")
        {
            ShowMenu_GiftMailList(true);
        }
        else if (mMenuName == "title")
        {
            ShowMenu_Title();
        }
        else if (mMenuName == "gomainpage_home")
        {
            Debug.Log("home showtitle------");
            Page_Home.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_play")
        {
            // The play key goes to one of two mission list panels, chosen by UIManager's
            // special-mission flag.
            if (UIManager.instance.m_bCurrentSpecialMission == true)
            {
                SpecialMissionListPanelControl.instance.SetMenu(mMenuName);
                SpecialMissionListPanelControl.instance.ShowIn(true);
            }
            else
            {
                MissionListPanelControl.instance.SetMenu(mMenuName);
                MissionListPanelControl.instance.ShowIn(true);
            }
        }
        else if (mMenuName == "gomainpage_hero")
        {
            Page_CommonMenuBtnList.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_shop")
        {
            Page_CommonMenuBtnList.instance.SetMenu("shop");
        }
        else if (mMenuName == "gomainpage_gacha")
        {
            Page_Gacha.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_etc")
        {
            Page_ETC.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_mail")
        {
            // Routes through the singleton. When that resolves to this component, it simply enters
            // SetMenu again with "title".
            Page_MailBox.instance.SetMenu("title");
        }
        else if (mMenuName == "gomainpage_friend")
        {
            Page_FriendList.instance.SetMenu("title");
        }
    }

    /// <summary>
    /// Row position in a vertical list: x 0 and y = 280 - 145 * count. Count 0 gives y 280, 1 gives
    /// 135 and 2 gives -10. Callers that need the row off-screen replace x themselves.
    /// </summary>
    private Vector3 GetPos(int count)
    {
        int btnGap = 145;
        Vector3 start = new Vector3(0, 280, 0);
        return new Vector3(start.x, start.y - (btnGap * count), 0);
    }

    /// <summary>
    /// Builds the title menu. The page title is placed at x -750 and the two count buttons at x
    /// 750, both outside the view, and SeaneInOutAni(true) then slides them all to x 0.
    /// </summary>
    private void ShowMenu_Title()
    {
        mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle"));
        mObj_PageTitle.transform.parent = this.gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 395f, 0);

        Obj_PageTitle title = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        title.SetTitle(false, CMData.instance.GetText(112));

        mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent"));
        mObjListParent.transform.parent = this.gameObject.transform;
        mObjListParent.transform.localPosition = new Vector3(0f, 0f, 0f);
        UIPanel panel = mObjListParent.GetComponent<UIPanel>();
        // NGUI clip range with centre (0, -46) and size 750 x 800. Dragging is turned off for this
        // view.
        panel.clipRange = new Vector4(0, -46, 750, 800);
        UIDraggablePanel dragPanel = mObjListParent.GetComponent<UIDraggablePanel>();
        dragPanel.enabled = false;

        GameObject myBtn = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn"));
        Obj_CommonBtn normal = myBtn.GetComponent<Obj_CommonBtn>();
        normal.gameObject.transform.parent = mObjListParent.transform;
        Vector3 pos = GetPos(0);
        normal.gameObject.transform.localPosition = new Vector3(750, pos.y, pos.z);

        int myCount = GetNormalMailCount();
        // The button calls back by method name on this GameObject, so the string must match
        // Clik_NormalMailList exactly, spelling included.
        normal.SettingBtnInfo(CMData.instance.GetText(112), true, myCount.ToString(), this.gameObject, "Clik_NormalMailList");

        // Both buttons go into mObjList, so the slide animation moves them and the next teardown
        // removes them.
        mObjList.Add(myBtn);

        GameObject myBtn_gift = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn"));
        Obj_CommonBtn gift = myBtn_gift.GetComponent<Obj_CommonBtn>();
        gift.gameObject.transform.parent = mObjListParent.transform;
        Vector3 pos2 = GetPos(1);
        gift.gameObject.transform.localPosition = new Vector3(750, pos2.y, pos2.z);

        myCount = GetGiftMailCount();
        gift.SettingBtnInfo(CMData.instance.GetText(91068), true, myCount.ToString(), this.gameObject, "Click_GiftList");

        mObjList.Add(myBtn_gift);

        SeaneInOutAni(true);
    }

    private void Clik_NormalMailList()
    {
        SetMenu("mailbox");
    }

    private void Click_GiftList()
    {
        SetMenu("giftbox");
    }

    /// <summary>
    /// Builds the normal-mail view. It adds a title whose back action returns to the title menu and
    /// a clipping panel for rows, then fills the rows from the cache or from the server.
    /// </summary>
    private void ShowMenu_NormalMailList()
    {
        mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle"));
        mObj_PageTitle.transform.parent = this.gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 395f, -5);

        Obj_PageTitle title = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        title.SetTitle(true, CMData.instance.GetText(112), this.gameObject, "Click_GoMailTitle");

        mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent"));
        mObjListParent.transform.parent = this.gameObject.transform;
        mObjListParent.transform.localPosition = new Vector3(0f, 0f, 0f);
        UIPanel panel = mObjListParent.GetComponent<UIPanel>();
        panel.clipRange = new Vector4(0, -46, 750, 800);

        CallServer_MailList();
    }

    /// <summary>
    /// Keeps up to ten mails on hand. It asks the server for 10 minus the cached count, so with 3
    /// cached it requests 7. With 10 or more cached it builds rows straight from mData_MailList,
    /// one row for every cached mail.
    /// </summary>
    private void CallServer_MailList()
    {
        int callServerCount = 10 - mData_MailList.Count;
        if (callServerCount > 0)
        {
            Debug.Log("---------------------re call mail count : " + callServerCount);

            // The standby screen is shown before the guard check, so a repeated call while a
            // request is pending shows it without sending anything.
            Page_StandBy.instance.Show();

            if (misServerCall)
                return;

            misServerCall = true;
            // The reply arrives at Receive_MailList by name.
            ServerManager.instance.SCall_MailList(callServerCount, this.gameObject, "Receive_MailList");
        }
        else
        {
            Debug.Log("============================= mail obj create");

            // Rows are placed with GetPos(i) and carry their list index i, which the delete
            // handling relies on later.
            for (int i = 0; i < mData_MailList.Count; i++)
            {
                GameObject myObj = Instantiate(Resources.Load("UI_OBJ/Obj_MailBox/Obj_MailListbtn")) as GameObject;
                myObj.transform.parent = mObjListParent.transform;
                myObj.transform.localPosition = GetPos(i);

                Obj_MailListBtn mailListScript = myObj.GetComponent<Obj_MailListBtn>();
                mailListScript.SettingMailListButton(i, mData_MailList[i], this.gameObject);

                mObjList.Add(myObj);
            }

            SeaneInOutAni(true);
        }
    }

    /// <summary>
    /// Reply for the mail-list request. On result "1", InsertMail stores the new mails and rows are
    /// built for the whole cache, not only for the new mails; if the cache is empty, a label is
    /// shown instead. Other results lead to a relogin, an error popup or the server check popup. An
    /// empty reply string offers a retry that calls CallServer_MailList again.
    /// </summary>
    private void Receive_MailList(string result)
    {
        // The guard is cleared before anything else, so a retry from a popup can send again.
        misServerCall = false;
        Page_StandBy.instance.Hide();

        Debug.Log("===============================");
        Debug.Log("Receive_MailList : " + result);

        if (result != System.String.Empty)
        {
            JsonData jsonObject = JsonMapper.ToObject(result);

            if (jsonObject["result"].ToString() == "1")
            {
                SoundManager_TW.instance.PlaySound_Kind(38, 4, false, 1);

                InsertMail(result);
                for (int i = 0; i < mData_MailList.Count; i++)
                {
                    GameObject myObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_MailBox/Obj_MailListbtn"));
                    myObj.transform.parent = mObjListParent.transform;
                    myObj.transform.localPosition = GetPos(i);

                    Obj_MailListBtn mailListScript = myObj.GetComponent<Obj_MailListBtn>();
                    mailListScript.SettingMailListButton(i, mData_MailList[i], this.gameObject);

                    mObjList.Add(myObj);
                }

                if (mData_MailList.Count == 0)
                {
                    MultiLanguageLabel label2 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
                    label2.transform.parent = mObjListParent.transform;
                    label2.transform.localPosition = new Vector3(0, 0, 0);
                    label2.SetFontSize(32);
                    label2.SetText_String(CMData.instance.GetText(92207));
                }

                SeaneInOutAni(true);
            }
            else if (jsonObject["result"].ToString() == "0")
            {
                // Result "0" starts a lite relogin. The original request is not sent again, and
                // Receive_ReLogin only shows a message.
                CallServer_ReLogin();
            }
            else if (jsonObject["result"].ToString() == "-11" || jsonObject["result"].ToString() == System.String.Empty)
            {
                // Result "-11", or an empty result field, shows the server's err text. Pressing ok
                // runs StartSceneOutAni.
                mObj_WaitingPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                              , "StartSceneOutAni");
            }
            else if (jsonObject["result"].ToString() == "-201")
            {
                // Result "-201" shows the msg field in ServerCheckPop rather than err.
                ServerCheckPop.instance.ShowPop(jsonObject["msg"].ToString().Trim());
            }
            else
            {
                mObj_WaitingPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                              , "Click_ClosePopup");
            }
        }
        else
        {
            // An empty reply string offers retry, which calls CallServer_MailList, or cancel.
            mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty
                                                 , "CallServer_MailList", "Click_ClosePopup");
        }
    }

    /// <summary>
    /// Logs in again through ServerManager. The standby screen stays up until Receive_ReLogin hides
    /// it.
    /// </summary>
    private void CallServer_ReLogin()
    {
        Page_StandBy.instance.Show();

        ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ReLogin");
    }

    /// <summary>
    /// Only hides the standby screen and shows a message. The user has to repeat the action that
    /// led here.
    /// </summary>
    private void Receive_ReLogin()
    {
        Page_StandBy.instance.Hide();

        mObj_WaitingPopup_ok.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty
                                      , "Click_ClosePopup");

    }

    /// <summary>
    /// A friend request mail ("F") is answered through the server, which drops the mail; the
    /// reply is then handled as a delete of that mail.
    /// </summary>
    private void FriendAccept(GameObject obj) { FriendAnswer(obj, true); }
    private void FriendRefuse(GameObject obj) { FriendAnswer(obj, false); }

    /// <summary>
    /// Sends the accept or refuse for the row's sender member code. The mail number and row index
    /// are saved first, so Receive_MailDelete, which plain deletes share, can remove the right mail
    /// and row.
    /// </summary>
    private void FriendAnswer(GameObject obj, bool accept)
    {
        if (misServerCall)
            return;

        misServerCall = true;
        Obj_MailListBtn mailObj = obj.GetComponent<Obj_MailListBtn>();
        mReserve_DeleteMailsq = mailObj.GetMailSQ().ToString();
        mReserve_ObjListIndex = mailObj.GetBtnIndex();
        Page_StandBy.instance.Show();

        if (accept)
            ServerManager.instance.SCall_FriendAccept(mailObj.GetUserMemCD(), this.gameObject, "Receive_MailDelete");
        else
            ServerManager.instance.SCall_FriendRefuse(mailObj.GetUserMemCD(), this.gameObject, "Receive_MailDelete");
    }

    // Writing and friend requests belong to the friend page, which reads the member code of the row.
    private void MailWrite(GameObject obj) { Page_FriendList.instance.MailWrite(obj); }
    private void FriendRequest(GameObject obj) { Page_FriendList.instance.FriendRequest(obj); }

    /// <summary>
    /// Opens a row's mail without a server call. The row index is saved here as in the other row
    /// handlers.
    /// </summary>
    private void MailRead(GameObject obj)
    {
        Obj_MailListBtn mailObj = obj.GetComponent<Obj_MailListBtn>();

        mReserve_ObjListIndex = mailObj.GetBtnIndex();

        // A mail read is kept as read (READ_YN), here and in the cached list.
        dbAccess.instance.NonQuery("UPDATE TBMB_MAILBOX SET READ_YN='Y' WHERE MAIL_SQ=@p0", mailObj.GetMailSQ());
        // Every cached entry with that number is marked, not only the first one.
        mData_MailList.ForEach(m => { if (m.mMail_SQ == mailObj.GetMailSQ()) m.mMailRead = "Y"; });

        mObj_MailPopup.ShowMailReadPopup(mailObj.GetMailContents());
    }

    /// <summary>
    /// Deleting takes two steps. The mail number and row index are saved, and then the yes/no popup
    /// calls CallServer_MailDelete on yes or Click_ClosePopup on no. Nothing is sent until yes.
    /// </summary>
    private void MailDelete(GameObject obj)
    {
        Obj_MailListBtn mailObj = obj.GetComponent<Obj_MailListBtn>();

        mReserve_DeleteMailsq = mailObj.GetMailSQ().ToString();
        mReserve_ObjListIndex = mailObj.GetBtnIndex();
        mObj_ConfirmPopup_yesno.ShowPopup(CMData.instance.GetText(92206), this.gameObject, "CallServer_MailDelete", "Click_ClosePopup");
    }

    /// <summary>
    /// Sends the number MailDelete saved. The reply goes to Receive_MailDelete.
    /// </summary>
    private void CallServer_MailDelete()
    {
        if (misServerCall)
            return;

        misServerCall = true;
        Page_StandBy.instance.Show();

        ServerManager.instance.SCall_MailDelete(mReserve_DeleteMailsq, this.gameObject, "Receive_MailDelete");
    }

    /// <summary>
    /// Reply for delete, friend accept and friend refuse. On "1" the mail leaves the table and the
    /// cache, any mail_data in the reply is stored, and the row at the saved index is destroyed
    /// while the rest are renumbered. The error branches follow Receive_MailList, except that "-11"
    /// and an empty result only close the popup, and an empty reply string offers no retry.
    /// </summary>
    private void Receive_MailDelete(string result)
    {
        misServerCall = false;
        Page_StandBy.instance.Hide();

        if (result != System.String.Empty)
        {
            JsonData jsonObject = JsonMapper.ToObject(result);

            if (jsonObject["result"].ToString() == "1")
            {
                In_MailDelete(mReserve_DeleteMailsq);
                // InsertMail stores any mail_data this reply carries into the table and the cache.
                // It adds no row here.
                InsertMail(result);

                //refresh
                Destroy(mObjList[mReserve_ObjListIndex].gameObject);
                mObjList.RemoveAt(mReserve_ObjListIndex);


                // Rows after the removed one move up a slot and get their new index. With four
                // rows and index 1 removed, the rows that were at 2 and 3 become 1 and 2, at y 135
                // and -10.
                for (int i = 0; i < mObjList.Count; i++)
                {
                    Obj_MailListBtn mailScript = mObjList[i].GetComponent<Obj_MailListBtn>();

                    mObjList[i].gameObject.transform.localPosition = GetPos(i);
                    mailScript.ChangeIndex(i);
                }

                // Once the cache is empty, the list is requested again. Since 10 - 0 is 10, ten
                // mails are asked for.
                if (mData_MailList.Count == 0)
                {
                    CallServer_MailList();
                }
            }
            else if (jsonObject["result"].ToString() == "0")
            {
                CallServer_ReLogin();
            }
            else if (jsonObject["result"].ToString() == "-11" || jsonObject["result"].ToString() == System.String.Empty)
            {
                mObj_WaitingPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                                , "Click_ClosePopup");
            }
            else if (jsonObject["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(jsonObject["msg"].ToString().Trim());
            }
            else
            {
                mObj_WaitingPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                                , "Click_ClosePopup");
            }
        }
        else
        {
            mObj_WaitingPopup_ok.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty
                                           , "Click_ClosePopup");
        }
    }

    /// <summary>
    /// Builds the gift view. In popup mode the title is scaled to zero and the close button runs
    /// Click_GiftPopupClose; otherwise close goes back to the title menu. The rows come from
    /// CallServer_GiftList.
    /// </summary>
    private void ShowMenu_GiftMailList(bool popup)
    {
        mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle"));
        mObj_PageTitle.transform.parent = this.gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 395f, -5);

        Obj_PageTitle title = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        title.SetTitle(true, CMData.instance.GetText(91068), this.gameObject, "Click_GoMailTitle");

        if (popup == true)
        {
            mObj_PageTitle.transform.localScale = new Vector3(0, 0, 0);
        }

        mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent"));
        mObjListParent.transform.parent = this.gameObject.transform;
        mObjListParent.transform.localPosition = new Vector3(0f, 0f, 0f);
        UIPanel panel = mObjListParent.GetComponent<UIPanel>();
        // Clip centre (0, -19) and size 750 x 560, against the mail list's 750 x 800.
        panel.clipRange = new Vector4(0, -19, 750, 560);

        mimg_GiftListBG = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_MailBox/pGiftMailPopup"));
        mimg_GiftListBG.transform.parent = this.gameObject.transform;
        mimg_GiftListBG.transform.localPosition = new Vector3(0f, 0f, 10f);


        // The two buttons are made children of the background, so they are removed with it at
        // teardown.
        Controller_Button btn_GiftAllReceive = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        btn_GiftAllReceive.transform.parent = mimg_GiftListBG.transform;
        btn_GiftAllReceive.transform.localPosition = new Vector3(-132, -351, -10);
        btn_GiftAllReceive.SetLabelFontSize(32);
        btn_GiftAllReceive.SetButtonInfo(CMData.instance.GetText(91067), 260, 92, false, "popup_btn_on", "popup_btn_over", "popup_btn_over");
        btn_GiftAllReceive.SetButtonFunction(this.gameObject, "Click_GiftAllReceive");

        Controller_Button btn_GiftPopupClose = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        btn_GiftPopupClose.transform.parent = mimg_GiftListBG.transform;
        btn_GiftPopupClose.transform.localPosition = new Vector3(127, -351, -10);
        btn_GiftPopupClose.SetLabelFontSize(32);
        btn_GiftPopupClose.SetButtonInfo(CMData.instance.GetText(91005), 260, 92, false, "popup_btn_on", "popup_btn_over", "popup_btn_over");
        if (popup == true)
        {
            btn_GiftPopupClose.SetButtonFunction(this.gameObject, "Click_GiftPopupClose");
        }
        else
        {
            btn_GiftPopupClose.SetButtonFunction(this.gameObject, "Click_GoMailTitle");
        }


        CallServer_GiftList();
    }

    /// <summary>
    /// Asks the server for gift mails with argument 0. The guard keeps a second request from
    /// starting while one is pending.
    /// </summary>
    private void CallServer_GiftList()
    {
        if (misServerCall)
            return;

        misServerCall = true;
        Page_StandBy.instance.Show();

        ServerManager.instance.SCall_GiftMailList(0, this.gameObject, "Receive_GiftList");
    }

    /// <summary>
    /// Gift reply. Rows are built straight from mail_data without touching TBMB_MAILBOX or
    /// mData_MailList, so this view does not change the title menu's gift count.
    /// </summary>
    private void Receive_GiftList(string result)
    {
        misServerCall = false;
        Page_StandBy.instance.Hide();
        Debug.Log("===============================");
        Debug.Log("Receive_GiftList : " + result);

        if (result != System.String.Empty)
        {
            JsonData jsonObject = JsonMapper.ToObject(result);

            if (jsonObject["result"].ToString() == "1")
            {
                if (jsonObject["mail_data"].Count == 0)
                {
                    MultiLanguageLabel label2 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
                    label2.transform.parent = mObjListParent.transform;
                    label2.transform.localPosition = new Vector3(0, 0, 0);
                    label2.SetFontSize(32);
                    label2.SetText_String(CMData.instance.GetText(92207));
                }
                else
                {
                    for (int i = 0; i < jsonObject["mail_data"].Count; i++)
                    {
                        Mail mail = new Mail();
                        mail.mMail_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["mail_sq"].ToString());
                        mail.mMail_Type = jsonObject["mail_data"][i]["mail_type"].ToString();
                        mail.mSend_Type = jsonObject["mail_data"][i]["send_type"].ToString();
                        mail.mMail_Subject = jsonObject["mail_data"][i]["mail_subject"].ToString();
                        mail.mMail_Content = jsonObject["mail_data"][i]["mail_content"].ToString();
                        mail.mGift_Crystal = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_crystal"].ToString());
                        mail.mGift_Gold = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_gold"].ToString());
                        mail.mGift_Point = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_point"].ToString());
                        mail.mGift_HRO_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_hro_sq"].ToString());
                        mail.mSend_Mem_CD = jsonObject["mail_data"][i]["mem_cd"].ToString();
                        mail.mSend_Mem_Nnm = jsonObject["mail_data"][i]["mem_nnm"].ToString();
                        mail.mSend_Mem_Exp_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["mem_exp_sq"].ToString());
                        mail.mLeader_HRO_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["hro_sq"].ToString());
                        mail.mLeader_Curr_Lv = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_lv"].ToString());
                        mail.mLeader_Curr_Exp = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_exp"].ToString());
                        mail.mLeader_Max_Exp = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["max_exp"].ToString());
                        mail.mLeader_Curr_Skill_lv = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_skl_lv"].ToString());
                        mail.mLeader_Curr_Cost = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_cost"].ToString());
                        mail.mLeader_Curr_HP = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_hp"].ToString());
                        mail.mLeader_Curr_ATK = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_atk"].ToString());
                        mail.mLeader_Curr_Heal = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_heal"].ToString());
                        mail.mMailRead = "N";
                        mail.mMailReceiveDTTM = jsonObject["mail_data"][i]["send_dttm"].ToString();

                        GameObject myObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_MailBox/Obj_MailListbtn"));
                        myObj.transform.parent = mObjListParent.transform;
                        // Rows start at x 750, off to the right, at y = 188 - 138 * i (188, 50,
                        // -88 and on down). The slide-in then moves them to x 0.
                        myObj.transform.localPosition = new Vector3(750, 188 - (i * 138), 1);

                        Obj_MailListBtn mailListScript = myObj.GetComponent<Obj_MailListBtn>();
                        mailListScript.SettingMailListButton(i, mail, this.gameObject);

                        mObjList.Add(myObj);
                    }

                    SeaneInOutAni(true);
                }
            }
            else if (jsonObject["result"].ToString() == "0")
            {
                CallServer_ReLogin();
            }
            else if (jsonObject["result"].ToString() == "-11" || jsonObject["result"].ToString() == System.String.Empty)
            {
                mObj_WaitingPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                             , "StartSceneOutAni");
            }
            else if (jsonObject["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(jsonObject["msg"].ToString().Trim());
            }
            else
            {
                mObj_WaitingPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                             , "Click_ClosePopup");
            }
        }
        else
        {
            mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty
                                               , "CallServer_GiftList", "Click_ClosePopup");
        }
    }

    /// <summary>
    /// Starts taking one gift with no confirm step, saving its number and row index for the reply.
    /// </summary>
    private void TakeGift(GameObject obj)
    {
        Obj_MailListBtn mailListBtn = obj.GetComponent<Obj_MailListBtn>();
        Debug.Log("mail contents : " + mailListBtn.GetMailContents());

        mReserve_DeleteMailsq = mailListBtn.GetMailSQ().ToString();

        mReserve_ObjListIndex = mailListBtn.GetBtnIndex();
        CallServer_GiftReceiveOne();
    }

    // 선물 받기 한개
    private void CallServer_GiftReceiveOne()
    {
        if (misServerCall)
            return;

        misServerCall = true;

        Page_StandBy.instance.Show();
        ServerManager.instance.SCall_TakeGiftOne(mReserve_DeleteMailsq, this.gameObject, "SReceive_GiftReceiveOne");
    }

    /// <summary>
    /// On "1" the whole reply goes to InventoryManager.InsertHero, the new-gift counter drops by
    /// one and the home badge shows the new value. Gold, crystal and honor points are set from
    /// rmem_data, and the row is removed while the rest are renumbered. The server's mail_msg is
    /// shown last.
    /// </summary>
    private void SReceive_GiftReceiveOne(string result)
    {
        misServerCall = false;
        Page_StandBy.instance.Hide();

        Debug.Log("===============================");
        Debug.Log("Receive_GiftList : " + result);

        if (result != System.String.Empty)
        {
            JsonData jsonObject = JsonMapper.ToObject(result);

            if (jsonObject["result"].ToString() == "1")
            {
                InventoryManager.instance.InsertHero(result);

                // The counter is lowered locally rather than read from the reply. Each success
                // lowers it by exactly one.
                CMData.instance.mNewGiftMailCount--;
                Page_Home.instance.UpdateMailCount(CMData.instance.mNewGiftMailCount.ToString());

                CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(jsonObject["rmem_data"]["mem_gold"].ToString()));
                CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", CMFunction.GetJsonStringToInt(jsonObject["rmem_data"]["mem_crystal"].ToString()));
                CMData.instance.UpdateMember_intValue("HONOR_POINT", CMFunction.GetJsonStringToInt(jsonObject["rmem_data"]["honor_point"].ToString()));
                PlayerPanelControl.instance.SetPlayerInfo();


                Destroy(mObjList[mReserve_ObjListIndex].gameObject);
                mObjList.RemoveAt(mReserve_ObjListIndex);


                for (int i = 0; i < mObjList.Count; i++)
                {
                    Obj_MailListBtn mailScript = mObjList[i].GetComponent<Obj_MailListBtn>();

                    // Rows are renumbered at x 0 and y = 188 - 138 * i, the column they were slid
                    // into.
                    mObjList[i].gameObject.transform.localPosition = new Vector3(0, 188 - (i * 138), 1);
                    mailScript.ChangeIndex(i);
                }


                mObj_MailPopup.ShowMailReadPopup(jsonObject["mail_msg"].ToString(), this.gameObject, "Click_ClosePopup");
            }
            else if (jsonObject["result"].ToString() == "0")
            {
                CallServer_ReLogin();
            }
            else if (jsonObject["result"].ToString() == "-11" || jsonObject["result"].ToString() == System.String.Empty)
            {
                mObj_WaitingPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                             , "StartSceneOutAni");
            }
            else if (jsonObject["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(jsonObject["msg"].ToString().Trim());
            }
            else
            {
                mObj_WaitingPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                             , "Click_ClosePopup");
            }
        }
        else
        {
            mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty
                                               , "CallServer_GiftReceiveOne", "Click_ClosePopup");
        }
    }


    /// <summary>
    /// Joins the mail numbers of every row on screen with commas: rows 101, 102 and 103 give
    /// "101,102,103,", and the trailing comma is cut. With no rows the string stays empty and the
    /// cut is skipped, since Substring(0, -1) would throw.
    /// </summary>
    private void Click_GiftAllReceive()
    {
        mReserve_DeleteMailsq = string.Empty;

        for (int i = 0; i < mObjList.Count; i++)
        {
            Obj_MailListBtn mailListBtn = mObjList[i].GetComponent<Obj_MailListBtn>();
            mReserve_DeleteMailsq += (mailListBtn.GetMailSQ() + ",");
        }
        if (mReserve_DeleteMailsq.Length > 0)
            mReserve_DeleteMailsq = mReserve_DeleteMailsq.Substring(0, mReserve_DeleteMailsq.Length - 1);

        Debug.Log("gift all receive mailsq : " + mReserve_DeleteMailsq);

        CallServer_GiftAllReceive();
    }

    // 선물 받기 일괄적
    private void CallServer_GiftAllReceive()
    {
        if (misServerCall)
            return;

        misServerCall = true;

        Page_StandBy.instance.Show();
        ServerManager.instance.SCall_TakeGift(mReserve_DeleteMailsq, this.gameObject, "SReceive_GiftAllReceive");
    }

    /// <summary>
    /// Receive-all reply. On "1" every row is destroyed, and any mail_data in the reply becomes the
    /// new rows or the empty label. The message, rewards, counters and member values are applied
    /// after that.
    /// </summary>
    private void SReceive_GiftAllReceive(string result)
    {
        misServerCall = false;
        Page_StandBy.instance.Hide();

        Debug.Log("===============================");
        Debug.Log("Receive_GiftList : " + result);

        if (result != System.String.Empty)
        {
            JsonData jsonObject = JsonMapper.ToObject(result);

            if (jsonObject["result"].ToString() == "1")
            {
                for (int i = 0; i < mObjList.Count; i++)
                {
                    Destroy(mObjList[i].gameObject);
                }

                mObjList.Clear();

                // mail data empty 확인, 없을때 No data 안내
                if (result.IndexOf("mail_data") >= 0)
                {
                    if (jsonObject["mail_data"].Count == 0)
                    {
                        MultiLanguageLabel label2 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
                        label2.transform.parent = mObjListParent.transform;
                        label2.transform.localPosition = new Vector3(0, 0, 0);
                        label2.SetFontSize(32);
                        label2.SetText_String(CMData.instance.GetText(92207));
                    }
                    else
                    {
                        for (int i = 0; i < jsonObject["mail_data"].Count; i++)
                        {
                            Mail mail = new Mail();
                            mail.mMail_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["mail_sq"].ToString());
                            mail.mMail_Type = jsonObject["mail_data"][i]["mail_type"].ToString();
                            mail.mSend_Type = jsonObject["mail_data"][i]["send_type"].ToString();
                            mail.mMail_Subject = jsonObject["mail_data"][i]["mail_subject"].ToString();
                            mail.mMail_Content = jsonObject["mail_data"][i]["mail_content"].ToString();
                            mail.mGift_Crystal = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_crystal"].ToString());
                            mail.mGift_Gold = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_gold"].ToString());
                            mail.mGift_Point = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_point"].ToString());
                            mail.mGift_HRO_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["gift_hro_sq"].ToString());
                            mail.mSend_Mem_CD = jsonObject["mail_data"][i]["mem_cd"].ToString();
                            mail.mSend_Mem_Nnm = jsonObject["mail_data"][i]["mem_nnm"].ToString();
                            mail.mSend_Mem_Exp_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["mem_exp_sq"].ToString());
                            mail.mLeader_HRO_SQ = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["hro_sq"].ToString());
                            mail.mLeader_Curr_Lv = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_lv"].ToString());
                            mail.mLeader_Curr_Exp = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_exp"].ToString());
                            mail.mLeader_Max_Exp = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["max_exp"].ToString());
                            mail.mLeader_Curr_Skill_lv = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_skl_lv"].ToString());
                            mail.mLeader_Curr_Cost = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_cost"].ToString());
                            mail.mLeader_Curr_HP = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_hp"].ToString());
                            mail.mLeader_Curr_ATK = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_atk"].ToString());
                            mail.mLeader_Curr_Heal = CMFunction.GetJsonStringToInt(jsonObject["mail_data"][i]["curr_heal"].ToString());
                            mail.mMailRead = "N";
                            mail.mMailReceiveDTTM = jsonObject["mail_data"][i]["send_dttm"].ToString();

                            GameObject myObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_MailBox/Obj_MailListbtn"));
                            myObj.transform.parent = mObjListParent.transform;
                            myObj.transform.localPosition = new Vector3(750, 188 - (i * 138), 1);

                            Obj_MailListBtn mailListScript = myObj.GetComponent<Obj_MailListBtn>();
                            mailListScript.SettingMailListButton(i, mail, this.gameObject);

                            mObjList.Add(myObj);
                        }

                        SeaneInOutAni(true);
                    }
                }

                // 받은게 없어도 성공 시가지에 따라 안내
                bAllRead = true;
                mObj_MailPopup.ShowMailReadPopup(jsonObject["mail_msg"].ToString(), this.gameObject, "Click_ClosePopup");

                // The whole reply goes to InsertHero, as in the single-gift case.
                InventoryManager.instance.InsertHero(result);

                // After receive-all, the new-gift counter and the home badge are set to zero
                // rather than counted again.
                CMData.instance.mNewGiftMailCount = 0;
                Page_Home.instance.UpdateMailCount("0");

                CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(jsonObject["rmem_data"]["mem_gold"].ToString()));
                CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", CMFunction.GetJsonStringToInt(jsonObject["rmem_data"]["mem_crystal"].ToString()));
                CMData.instance.UpdateMember_intValue("HONOR_POINT", CMFunction.GetJsonStringToInt(jsonObject["rmem_data"]["honor_point"].ToString()));
                PlayerPanelControl.instance.SetPlayerInfo();
            }
            else if (jsonObject["result"].ToString() == "0")
            {
                CallServer_ReLogin();
            }
            else if (jsonObject["result"].ToString() == "-11" || jsonObject["result"].ToString() == System.String.Empty)
            {
                mObj_WaitingPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                             , "StartSceneOutAni");
            }
            else if (jsonObject["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(jsonObject["msg"].ToString().Trim());
            }
            else
            {
                mObj_WaitingPopup_ok.ShowPopup(jsonObject["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty
                                             , "Click_ClosePopup");
            }
        }
        else
        {
            mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty
                                               , "CallServer_GiftAllReceive", "Click_ClosePopup");
        }
    }

    /// <summary>
    /// The empty key matches no branch in ChangePage, so the view slides out and nothing replaces
    /// it.
    /// </summary>
    private void Click_GiftPopupClose()
    {
        SetMenu(string.Empty);
    }

    private void Click_GoMailTitle()
    {
        SetMenu("title");
    }

    /// <summary>
    /// Slides every row and the title in when isIn is true, and out otherwise. Rows move to x 0 on
    /// the way in or 750 on the way out, and the title to x 0 or -750, with y and z kept. Each row
    /// starts 0.1 s after the one before and moves for 0.2 s, so with five rows the last one ends
    /// at 0.6 s.
    /// </summary>
    public void SeaneInOutAni(bool isIn)
    {
        float force = 0;

        if (isIn == false)
        {
            force = 750f;
        }

        mIsAni = true;
        for (int i = 0; i < mObjList.Count; i++)
        {
            // ignoretimescale keeps the tween running while Time.timeScale is zero.
            iTween.MoveTo(mObjList[i].gameObject, iTween.Hash("islocal", true, "position", new Vector3(force, mObjList[i].transform.localPosition.y, mObjList[i].transform.localPosition.z)
                                                        , "ignoretimescale", true
                                                        , "time", 0.2f
                                                        , "delay", i * 0.1f
                                                        , "easetype", iTween.EaseType.linear
                                                        , "looptype", iTween.LoopType.none));
        }

        // Only the title tween has a completion callback. It fires after the title's own 0.2 s,
        // which is when mIsAni clears and, on the way out, the view is destroyed, whether or not
        // delayed rows are still moving.
        if (isIn == true)
        {
            iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, "position", new Vector3(force * (-1), mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z)
                                       , "ignoretimescale", true
                                       , "time", 0.2f
                                       , "easetype", iTween.EaseType.linear
                                       , "looptype", iTween.LoopType.none
                                       , "oncomplete", "SeanInAniEnd"
                                       , "oncompletetarget", this.gameObject));
        }
        else
        {
            iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, "position", new Vector3(force * (-1), mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z)
                                       , "ignoretimescale", true
                                       , "time", 0.2f
                                       , "easetype", iTween.EaseType.linear
                                       , "looptype", iTween.LoopType.none
                                       , "oncomplete", "SeanOutAniEnd"
                                       , "oncompletetarget", this.gameObject));
        }
    }

    private void SeanInAniEnd()
    {
        mIsAni = false;
    }

    /// <summary>
    /// Tears down the old view and calls ChangePage. ChangePage then finds mObj_PageTitle null and
    /// builds the view for mMenuName.
    /// </summary>
    private void SeanOutAniEnd()
    {
        mIsAni = false;


        Destroy(mObj_PageTitle);
        mObj_PageTitle = null;

        if (mObjListParent != null)
        {
            Destroy(mObjListParent);
        }
        mObjList.Clear();

        if (mimg_GiftListBG != null)
            Destroy(mimg_GiftListBG);

        ChangePage();
    }

    /// <summary>
    /// Close target that popups name. It takes no action, so closing a popup leaves the page as it
    /// is.
    /// </summary>
    private void Click_ClosePopup()
    {
    }

    /// <summary>
    /// Popups name this method after a server error: the page slides out and goes back to its
    /// title menu.
    /// </summary>
    private void StartSceneOutAni()
    {
        SetMenu("title");
    }
}
