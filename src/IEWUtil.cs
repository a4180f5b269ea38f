/// <summary>
/// Contract with a single boolean check on initialization data.
/// </summary>
public interface IEWUtil
{
    bool CheckInitData();
}
