// Stand-in for Unity UI (UnityEngine.UI): the game's code only imports the namespace.
namespace UnityEngine.UI {
	static class Namespace { }
}
