// Stand-in for the game's server: crystal shop and items.
using System;
using LitJson;

namespace GameServer
{
	public static partial class Server
	{
		static void AddShopPages() { }
	}
}
