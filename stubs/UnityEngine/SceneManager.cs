// Part of the stand-in for the Unity engine: scene loading from the builders the host registered.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return EngineHost.RequestScene(sceneName);
        }
    }
}
