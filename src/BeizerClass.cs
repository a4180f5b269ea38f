/// <summary>
/// Held by the test scene's mover (test.cs) next to its BezierPath and never used there: the path
/// does the work, so this keeps no state.
/// </summary>
public class BeizerClass
{
}
