using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// Crystal packs and crystal goods from the shop tables of SHDB.db, read on first use.
/// </summary>
public class ShopManager : MonoBehaviour 
{
    List<ShopClass> m_listShop = new List<ShopClass>();
    List<GoodClass> m_listGood = new List<GoodClass>();
    bool m_bLoad = false;

    public static ShopManager s_instance = null;
    public static ShopManager instance
    {
        get
        {            
            if(null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(ShopManager)) as ShopManager;
                
                if(null == s_instance)
                    Debug.Log("Fail to get ShopManager Manager Instance");
            }
            
            return s_instance;
        }
    }

	void Start () 
    {
	}

	void Update () 
    {	
	}

    void LoadShopTable()
    {
        if(m_bLoad)
            return;

        m_listShop.Clear();
        m_listGood.Clear();

        IDataReader dr = dbAccess.instance.BasicQuery("SELECT CHG_SQ, CRYSTAL_CNT, PRICE FROM TB_MST_CHG_INFO ORDER BY SORT_NO");
        while(dr.Read())
        {
            ShopClass shop = new ShopClass();
            shop.m_sCHG_SQ = dr.GetValue(0).ToString().Trim();
            shop.m_nCrystalCount = System.Convert.ToInt32(dr.GetValue(1));
            shop.m_sPrice = dr.GetValue(2).ToString().Trim();
            m_listShop.Add(shop);
        }
        dr.Close();

        dr = dbAccess.instance.BasicQuery("SELECT GD_CD, GD_VALUE, GD_CRYSTAL FROM TB_MST_GD_INFO");
        while(dr.Read())
        {
            GoodClass good = new GoodClass();
            good.m_sGD_CD = dr.GetValue(0).ToString().Trim();
            good.m_nGD_Value = System.Convert.ToInt32(dr.GetValue(1));
            good.m_nGD_Crystal = System.Convert.ToInt32(dr.GetValue(2));
            m_listGood.Add(good);
        }
        dr.Close();

        m_bLoad = true;
    }

    /// <summary>
    /// The crystal packs in shop order.
    /// </summary>
    public List<ShopClass> GetShopList()
    {
        LoadShopTable();
        return m_listShop;
    }

    /// <summary>
    /// Returns the pack with that product id, or null when none matches.
    /// </summary>
    public ShopClass GetShopItem(string sChgSQ)
    {
        LoadShopTable();
        for(int ii = 0; ii < m_listShop.Count; ii++)
        {
            if(m_listShop[ii].m_sCHG_SQ == sChgSQ)
                return m_listShop[ii];
        }

        return null;
    }

    /// <summary>
    /// Returns the good with that code (CONTI, M_REC, IN_EX), or null when none matches.
    /// </summary>
    public GoodClass GetGoodItem(string sGoodCode)
    {
        LoadShopTable();
        for(int ii = 0; ii < m_listGood.Count; ii++)
        {
            if(m_listGood[ii].m_sGD_CD == sGoodCode)
                return m_listGood[ii];
        }

        return null;
    }
}
