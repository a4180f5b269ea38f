using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns off what can't be seen, to save draw calls. OptimizeUI(true) hides the lobby background
/// while a battle covers it; OptimizeChild(page, false) hides a page's children once it has moved
/// off screen. The true calls turn back on exactly what the false calls turned off.
/// </summary>
public class Optimization : MonoBehaviour
{
	private bool m_bGameMode = false;
	private Dictionary<GameObject, List<GameObject>> m_HideChildList = new Dictionary<GameObject, List<GameObject>>();

	public static Optimization s_instance = null;
	public static Optimization instance
	{
		get
		{
			if(null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(Optimization)) as Optimization;
				if(null == s_instance)
				{
					Debug.Log("Fail to get Optimization Instance");
				}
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

	/// <summary>
	/// bGame true when a battle starts, false when it ends.
	/// </summary>
	public void OptimizeUI(bool bGame)
	{
		if(m_bGameMode == bGame)
		{
			return;
		}
		m_bGameMode = bGame;

		if(PageManager.instance != null && PageManager.instance.mMainBG != null)
		{
			PageManager.instance.mMainBG.SetActiveRecursively(!bGame);
		}
	}

	/// <summary>
	/// bShow false hides the page's active children and remembers them; true shows them again.
	/// </summary>
	public void OptimizeChild(GameObject page, bool bShow)
	{
		if(page == null)
		{
			return;
		}

		if(!bShow)
		{
			List<GameObject> hideList;
			if(!m_HideChildList.TryGetValue(page, out hideList))
			{
				hideList = new List<GameObject>();
				m_HideChildList[page] = hideList;
			}
			foreach(Transform child in page.transform)
			{
				if(child.gameObject.active)
				{
					hideList.Add(child.gameObject);
				}
			}
			foreach(GameObject go in hideList)
			{
				go.SetActiveRecursively(false);
			}
		}
		else
		{
			List<GameObject> hideList;
			if(m_HideChildList.TryGetValue(page, out hideList))
			{
				foreach(GameObject go in hideList)
				{
					if(go != null)
					{
						go.SetActiveRecursively(true);
					}
				}
				m_HideChildList.Remove(page);
			}
		}
	}
}
