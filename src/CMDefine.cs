using UnityEngine;

/// <summary>
/// Shared constants of the hero screens.
/// </summary>
public static class CMDefine
{
	// 성향 (m_sTendencyType "ATK", "HP", "REC", "EX"); GameManager maps the names to these and back
	// to the text ids 91012, 91013, 91014, 90024.
	public enum CHARAINFO_HPATK
	{
		ATK = 0,
		HP,
		REC,
		EX,
	}
}

/// <summary>
/// Page_HeroList.SetSelectableMode's modes. 0 blocks nothing; 100 and 110 are the base hero of a
/// level-up and of an evolution; 1, 2 and 3 block step by step more: party heroes, then protected
/// heroes, then heroes with a socket.
/// </summary>
public static class HeroListMode
{
	public const int DEFAULT		= 0;		// 등록모드 (hero box, inventory)
	public const int PARTYLEADER	= 1;		// 파티 등록
	public const int LEVELUP_FUEL	= 2;		// 레벨업 재료 : 파티, 봉인 영웅 차단
	public const int ENCHANT_FUEL	= 3;		// 강화 재료 : 소켓 장착 영웅도 차단
	public const int BASEHERO		= 100;		// 레벨업 베이스
	public const int BASE_EVOLVE	= 110;		// 진화 베이스
}

/// <summary>
/// The hero list box's title, a text id, by the page that opens it.
/// </summary>
public enum CMDefine_HeroListBox_CallPos
{
	levelup = 101,
}
