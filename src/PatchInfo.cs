/// <summary>
/// Plain holder of four public, unvalidated strings describing one patch, file size included as
/// text.
/// </summary>
public class PatchInfo
{
    public string m_sVersion;
    public string m_sFileName;
    public string m_sFileSize;
    public string m_sFirstLoad;
}
