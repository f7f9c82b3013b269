// Stand-in for the Unity engine (not Unity): the scripts only name this namespace in a using;
// scenes load through Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
