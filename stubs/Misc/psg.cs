// Stand-in for the namespace psg: the game's files import it but use nothing from it.
// A namespace with no type in it does not reach another assembly, so it holds one internal marker.
namespace psg
{
	internal static class NamespaceMarker { }
}
