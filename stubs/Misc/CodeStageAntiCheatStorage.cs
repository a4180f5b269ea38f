// Stand-in for the namespace CodeStage.AntiCheat.Storage: the game's files import it but use nothing from it.
// A namespace with no type in it does not reach another assembly, so it holds one internal marker.
namespace CodeStage.AntiCheat.Storage
{
	internal static class NamespaceMarker { }
}
