/// <summary>
/// Log categories numbered from zero: Log 0, Error 1, Warning 2, System 3.
/// </summary>
public enum ELOG_TYPE
{
    Log = 0,
    Error,
    Warning,
    System,
}
