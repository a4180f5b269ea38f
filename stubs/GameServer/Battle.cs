// Stand-in for the game's server: missions and battles.
using System;
using LitJson;

namespace GameServer
{
	public static partial class Server
	{
		static readonly int[] SpecialMissions = new int[0];
		static void AddBattlePages() { }
	}
}
