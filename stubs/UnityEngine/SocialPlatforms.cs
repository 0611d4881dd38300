// Stand-in for UnityEngine.SocialPlatforms: the code only names the namespace.
namespace UnityEngine.SocialPlatforms {
}
