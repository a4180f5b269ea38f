/*
 * Keeps a list of FriendClass entries that callers append to with AddFriend and read through
 * GetList. GetList returns the live list itself, so changes made by callers show up here. One
 * scene instance is found lazily through instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendManager : MonoBehaviour 
{
    List<FriendClass> m_listFriendList = new List<FriendClass>(); 
    
    public static FriendManager s_instance = null;
    public static FriendManager instance
    {
        get
        {            
            if(null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(FriendManager)) as FriendManager;
                
                if(null == s_instance)
                    Debug.Log("Fail to get FriendManager Manager Instance");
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

    public List<FriendClass> GetList()
    {
        return m_listFriendList;
    }

    public void AddFriend(FriendClass item)
    {
        m_listFriendList.Add(item);
    }

}
