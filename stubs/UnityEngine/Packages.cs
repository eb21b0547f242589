// Stand-in for the Unity packages whose namespaces the game's scripts import without using any of their members.
namespace UnityEngine.Events { internal static class Imported { } }
namespace UnityEngine.UI { internal static class Imported { } }
namespace UnityScript.Lang { internal static class Imported { } }
