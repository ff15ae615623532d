// Stand-in for UnityEngine.SceneManagement: no scene files exist, so loading a scene destroys, at
// the end of the frame, every root object that DontDestroyOnLoad did not keep.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineLoop.s_SceneToLoad = sceneName; }
    }
}
