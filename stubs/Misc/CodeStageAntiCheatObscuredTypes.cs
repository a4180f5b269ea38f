// Stand-in for the namespace CodeStage.AntiCheat.ObscuredTypes: the game's files import it but use nothing from it.
// A namespace with no type in it does not reach another assembly, so it holds one internal marker.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	internal static class NamespaceMarker { }
}
