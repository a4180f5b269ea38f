/// <summary>
/// One crystal pack of the shop: its product id, the crystals it gives and its price.
/// </summary>
public class ShopClass
{
    public string m_sCHG_SQ;
    public int m_nCrystalCount;
    public string m_sPrice;
}
