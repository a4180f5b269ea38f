/// <summary>
/// One good bought with crystals (continue, mana refill, inventory extension): its code, what it
/// gives and the crystals it costs.
/// </summary>
public class GoodClass
{
    public string m_sGD_CD;
    public int m_nGD_Value;
    public int m_nGD_Crystal;
}
