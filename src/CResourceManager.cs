/*
 * Builds Resources paths from folder-type enums and a name, then loads, or loads and instantiates,
 * prefabs, audio clips and textures. ConvertToPath is the shared prefab mapping, and the locale
 * effect folder follows CMDefineData.CM_Language. Failures are logged and returned as null rather
 * than thrown, so callers must check every result. Globals.ResMgr hands out one shared instance.
 */
using UnityEngine;

public class CResourceManager
{
    public CResourceManager(){}
    
    /// <summary>
    /// Unlike LoadResourceFromFolder, a missing prefab is not logged here, and the result is simply
    /// null.
    /// </summary>
    public GameObject PreLoad(ERES_PREFAB_FOLDER_TYPE eFoldType, string PrefabName)
    {
        return Resources.Load(ConvertToPath(eFoldType, PrefabName)) as GameObject;
    }

    /// <summary>
    /// Maps a folder type to a path, e.g. Hero with "Knight" gives "Prefabs/Hero/Knight". An
    /// unknown folder type, or EffectLocale with a language other than KOR or TAI, logs an error
    /// and returns null.
    /// </summary>
    public string ConvertToPath(ERES_PREFAB_FOLDER_TYPE eFoldType, string PrefabName)
    {
        string strConverted;
        switch (eFoldType)
        {
            case ERES_PREFAB_FOLDER_TYPE.Def: strConverted = string.Format("Prefabs/{0}", PrefabName); break;
            case ERES_PREFAB_FOLDER_TYPE.EffectCommon: strConverted = string.Format("Effect/Common/{0}", PrefabName); break;
            case ERES_PREFAB_FOLDER_TYPE.EffectLocale:
                {
                    switch (CMDefineData.CM_Language)
                    {
                        case ELocale.KOR: strConverted = string.Format("Effect/KOR/{0}", PrefabName); break;
                        case ELocale.TAI: strConverted = string.Format("Effect/TAI/{0}", PrefabName); break;
                        default:
                            Debug.LogError("Out of Range... ELocale: " + CMDefineData.CM_Language.ToString());
                            return null;
                    }
                }
                break;
            case ERES_PREFAB_FOLDER_TYPE.Particle: strConverted = string.Format("Prefabs/Particle/{0}", PrefabName); break;
            case ERES_PREFAB_FOLDER_TYPE.Bullet: strConverted = string.Format("Prefabs/Bullet/{0}", PrefabName); break;
            case ERES_PREFAB_FOLDER_TYPE.Hero: strConverted = string.Format("Prefabs/Hero/{0}", PrefabName); break;
            case ERES_PREFAB_FOLDER_TYPE.Monster: strConverted = string.Format("Prefabs/Monster/{0}", PrefabName); break;
            default:
                Debug.LogError("Out of Range... ERES_PREFAB_FOLDER_TYPE: " + eFoldType.ToString());
                return null;
        }
        return strConverted;
    }


    ////////////////////// SFX Manager /////////////////////////////////
    public AudioClip LoadResourceFromAudioSource(ERES_SOUND_TYPE eType, string FileName)
    {
        // SF clips come from Sounds/SFX and BGM clips from Sounds/BGM; any other type logs an
        // error and returns before anything is loaded.
        string strPath;
        switch (eType)
        {
            case ERES_SOUND_TYPE.SF: strPath = string.Format("Sounds/SFX/{0}", FileName); break;
            case ERES_SOUND_TYPE.BGM: strPath = string.Format("Sounds/BGM/{0}", FileName); break;
            default:
                Debug.LogError("Out of Range... ERES_SOUND_TYPE: " + eType.ToString());
                return null;
        }

        AudioClip audioClip = Resources.Load(strPath) as AudioClip;
        // A missing clip, or an asset at that path that is not an AudioClip, gives only a warning,
        // while a missing prefab logs an error.
        if (audioClip == null) { Debug.LogWarning("AudioSource: " + FileName); return null; }

        return audioClip;
    }
	
    

    //////////////////// Load & Create Resource /////////////
    public GameObject LoadResourceFromFolder(ERES_PREFAB_FOLDER_TYPE eFoldType, string PrefabName)
    {
        GameObject Prefab = Resources.Load(ConvertToPath(eFoldType, PrefabName)) as GameObject;
        if (Prefab == null) { Debug.LogError("PrefabName: " + PrefabName); return null; }
        return Prefab;
    }

    /// <summary>
    /// Loads the prefab asset without instantiating it and returns its T component, so the
    /// component sits on the loaded asset and not on a scene object.
    /// </summary>
    public T LoadResourceFromScript<T>(ERES_PREFAB_FOLDER_TYPE eFoldType, string PrefabName) where T : MonoBehaviour
    {
        GameObject Prefab = Resources.Load(ConvertToPath(eFoldType, PrefabName)) as GameObject;
        if (Prefab == null) { Debug.LogError("PrefabName: " + PrefabName); return null; }
        T Script = Prefab.GetComponent<T>();
        // A missing component is logged, but null is still returned.
        if (Script == null) { Debug.LogError("Error"); }
        return Script;
    }

    public GameObject CreatePrefab(ERES_PREFAB_FOLDER_TYPE eFoldType, string PrefabName)
    {
        // The asset is loaded as a plain Object so a missing asset is caught before Instantiate.
        // The cast to GameObject yields null if the asset is of another type.
        Object PrefabObject = Resources.Load(ConvertToPath(eFoldType, PrefabName));
        if (PrefabObject == null) { Debug.LogError("PrefabName: " + PrefabName); return null; }
        return GameObject.Instantiate(PrefabObject) as GameObject;
    }

    public GameObject CreatePrefab(ERES_PREFAB_FOLDER_TYPE eFoldType, string PrefabName, Vector3 Pos, Quaternion Rot)
    {
        Object PrefabObject = Resources.Load(ConvertToPath(eFoldType, PrefabName));
        if (PrefabObject == null) { Debug.LogError("PrefabName: " + PrefabName); return null; }
        return GameObject.Instantiate(PrefabObject, Pos, Rot) as GameObject;
    }

    public T CreatePrefabFromScriptName<T>(ERES_PREFAB_FOLDER_TYPE eType, string PrefabName) where T : MonoBehaviour
    {
        // CreatePrefab has already logged a missing prefab. If the T component is missing, null is
        // returned and the new instance stays in the scene.
        GameObject Prefab = CreatePrefab(eType, PrefabName);
        if (Prefab == null) { return null; }
        return Prefab.GetComponent<T>();
    }
    public T CreatePrefabFromScriptName<T>(ERES_PREFAB_FOLDER_TYPE eType, string PrefabName, Vector3 Position, Quaternion Rotation) where T : MonoBehaviour
    {
        GameObject Prefab = CreatePrefab(eType, PrefabName, Position, Rotation);
        if (Prefab == null) { return null; }
        return Prefab.GetComponent<T>();
    }


    ///////////////////////// Resource Path & Load ///////////////////////
    public Texture GetResourceTexture(string strPath)
    {
        // strPath is relative to Resources, and the typeof(Texture) filter skips non-texture
        // assets that share the name.
        Texture texture = Resources.Load(strPath, typeof(Texture)) as Texture;
        if (texture == null) { Debug.LogWarning(string.Format("Error: Path:{0}", strPath)); return null; }
        return texture;
    }

    /// <summary>
    /// Prefixes Texture/, Texture/ChaLarge/ or Texture/ChaBG/ to the name and delegates to the path
    /// overload. Other folder types log the method name and return null.
    /// </summary>
    public Texture GetResourceTexture(ERESOURCE_FOLDER_TYPE eFolderType, string strName)
    {
        string strPath;
        switch (eFolderType)
        {
            case ERESOURCE_FOLDER_TYPE.Def:     strPath = string.Format("Texture/{0}", strName); break;
            case ERESOURCE_FOLDER_TYPE.ChaLarge: strPath = string.Format("Texture/ChaLarge/{0}", strName); break;
            case ERESOURCE_FOLDER_TYPE.ChaBG:   strPath = string.Format("Texture/ChaBG/{0}", strName); break;            
            default:
                strPath = null;
                Debug.LogError(string.Format("{0} ERESOURCE_FOLDER_TYPE: {1} Name:{2}", 
                    System.Reflection.MethodBase.GetCurrentMethod().Name, eFolderType.ToString(), strName));
                return null;   
        }
        return GetResourceTexture(strPath);
    }
    

    public Color[] GetCostumeColors(string ResourceName)
    {        
        // Costume textures live under Costume/. The cast gives null for texture kinds other than
        // Texture2D, and GetPixels needs the texture to be readable.
        string strPath = string.Format("Costume/{0}", ResourceName);
        Texture2D tex = GetResourceTexture(strPath) as Texture2D;
        if (tex != null)
        {
            // Unity returns the pixels row by row, starting at the bottom-left corner.
            return tex.GetPixels();
        }
        return null;
    }
}
