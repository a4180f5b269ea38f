/// <summary>
/// Hero and enemy attributes in the order GameManager.GetIntAtt gives them (F, W, T, L, D). A skill's
/// calculate option holds one of these; ALLATT (5) means every attribute.
/// </summary>
public enum AttributeType
{
    FIRE = 0,
    WATER,
    TREE,
    LIGHT,
    DARK,
    ALLATT,
}
