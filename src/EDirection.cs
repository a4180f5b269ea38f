/// <summary>
/// The way a unit faces; GlobalUtill.SetDirection mirrors its scale for Left.
/// </summary>
public enum EDirection
{
    Left,
    Right,
}
