/// <summary>
/// How hard a hit looks (mg_dungeon.m_nSkillAttackGrade, read by EnemyControl.Hit): 0 a puzzle
/// attack, 1 a plain skill or a reflect, 2 a strong skill, which also shakes the screen.
/// </summary>
public enum DAMAGE_GRADE
{
    LOW = 0,
    MIDDLE,
    HIGH,
}
