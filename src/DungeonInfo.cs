using UnityEngine;

public class DungeonInfo {	//각 던전당 1씩 갖게 된다.
	public int mID;		//고유번호. 몇번째 던전인가?

	/// <summary>
	/// Holds another record's mID, so following this field from record to record gives the dungeon
	/// order.
	/// </summary>
	public int mNextDungeonID;	//다음 던전의 ID

	public string mName;		   //던전 이름
}
