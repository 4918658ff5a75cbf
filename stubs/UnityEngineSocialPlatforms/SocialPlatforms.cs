// Stand-in for UnityEngine.SocialPlatforms: the game's code only imports the namespace; this internal type makes it exist.
namespace UnityEngine.SocialPlatforms {

	internal static class NamespaceMarker {
	}
}
