/*
 * Bit flag enums for debug console messages, update tests and message states.
 */
using System;

[Flags]
public enum EDEBUG_CONSOLE_MSG_TYPE
{
    System = 1,
    AttackDamagePC = 2,
}


[Flags]
public enum EDEBUG_UPDATE_TEST_TYPE
{
    CharacterBase = 1,
}


[Flags]
public enum EMSG_STATE_TYPE
{
    /// <summary>
    /// Values are distinct powers of two, so Query | Json gives 5.
    /// </summary>
    Query = 1,
    DB = 2,
    Json = 4,
    GUIPage = 8,
    Quest = 16,
    Mission = 32,
    SpecialMission = 64,
    Atlas = 128,
}
