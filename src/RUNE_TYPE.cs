/// <summary>
/// What an enemy drops (RuneBoxControl.PlayerRuneDrop): 0 flies to the gold counter, anything else
/// to the rune counter.
/// </summary>
public enum RUNE_TYPE
{
    GOLD = 0,
    NORMAL_SKILL,
}
