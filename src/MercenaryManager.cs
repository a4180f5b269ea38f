/*
 * Keeps a scene-wide list of HeroClass mercenaries behind a lazily found singleton. Callers clear
 * the list, append heroes one at a time, or add a test hero prepared by TestMerce1.
 */
using UnityEngine;
using System.Collections.Generic;

public class MercenaryManager : MonoBehaviour
{
    public List<HeroClass> MercenaryList = new List<HeroClass>();

    // Singleton
    public static MercenaryManager s_instance = null;
    public static MercenaryManager instance
    {
        get
        {
            // The first access searches the scene with FindObjectOfType and caches the result. If
            // nothing is found it logs, returns null and searches again on the next access.
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(MercenaryManager)) as MercenaryManager;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get MercenaryManager Manager Instance");
                }
            }
            return s_instance;
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClearMercList()
    {
        MercenaryList.Clear();
    }

    public void AddMercList(HeroClass hero)
    {
        MercenaryList.Add(hero);
    }

    public void SetTest()
    {
        HeroClass mercenary = new HeroClass();
        mercenary.TestMerce1();
        MercenaryList.Add(mercenary);
    }
}
