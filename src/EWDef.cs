/*
 * Enumerates resource folder, prefab folder and sound categories, each starting at zero.
 */
using UnityEngine;

public enum ERESOURCE_FOLDER_TYPE
{
    Def = 0,        //def
    ChaLarge,
    ChaBG,

    /// <summary>
    /// Max is 3, the number of folder types declared above it.
    /// </summary>
    Max,
}

public enum ERES_PREFAB_FOLDER_TYPE
{
    None = 0,
    Def,
    EffectCommon,
    EffectLocale,
    Particle,
    Bullet,
    Hero,
    Monster,
}

public enum ERES_SOUND_TYPE
{
    SF = 0,
    BGM,
}
