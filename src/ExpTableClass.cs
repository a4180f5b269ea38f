/// <summary>
/// Plain data record of five integer fields for experience-related values.
/// </summary>
public class ExpTableClass
{
    public int m_nEXP_SQ;
    public int m_nNEED_EXP;
    public int m_nMAX_EXP;
    public int m_nMAX_MANA;
    public int m_nMAX_FND_DECK;
}
