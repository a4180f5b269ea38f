/// <summary>
/// Plain data record with an integer ID, a name string and an integer type.
/// </summary>
public class FriendClass
{
    public int m_nID;
    public string m_strName;
    public int m_nType;
}
