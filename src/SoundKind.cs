/// <summary>
/// Arguments of SoundManager_TW.PlaySound_Kind(index, kind, ...): eTW_SOUND_KIND and
/// SoundKind.TamerSayKind give the first voice slot of a line, eTW_SOUND_ACTION the kind
/// (1 Aria, 2 Lyn, 3 Mai, 4 CBT).
/// </summary>
public enum eTW_SOUND_KIND
{
    IPHONE = 30,
}

public enum eTW_SOUND_ACTION
{
    BUTTON_PUSH = 4,
}

public class SoundKind
{
    public enum TamerSayKind
    {
        ClickQuestOrBattle1 = 4,
        ClickQuestOrBattle2 = 6,
    }
}
