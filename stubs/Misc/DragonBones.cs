// Stand-in for the namespace DragonBones: the game's files import it but use nothing from it.
// A namespace with no type in it does not reach another assembly, so it holds one internal marker.
namespace DragonBones
{
	internal static class NamespaceMarker { }
}
