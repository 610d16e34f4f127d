// Plain stand-in for the Unity engine: the UnityEngine.SocialPlatforms namespace, which the game
// only names in a using directive.
namespace UnityEngine.SocialPlatforms
{
	internal static class Namespace { }
}
