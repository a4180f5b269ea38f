/*
 * Holds a file name, a first-load string and a completion flag.
 */
using Mono.Data.Sqlite;

public class ResourceDB  {

    public string		m_sFileName;
	public string		m_sFirstLoad;

	public bool			m_bLoadComplete;
}
