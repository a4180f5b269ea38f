/*
 * Exposes one CResourceManager through the static ResMgr property and creates it on first access.
 */
using UnityEngine;

public class Globals : MonoBehaviour
{
	static CResourceManager		g_ResMgr = null;
    
    
    #region PROPERTY
	public static CResourceManager ResMgr
	{
		get { 
			if ( g_ResMgr == null ) { g_ResMgr = new CResourceManager(); } 
			return g_ResMgr; 
			}
	}
    #endregion    
};
