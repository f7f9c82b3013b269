// Stand-in for the Unity engine (not Unity): scene loading by name or index.
namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.RequestLoad(name);
        public static void LoadScene(int index) => Engine.RequestLoad(index);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
