// Stand-in for Unity's SceneManager and Scene: loads run the host's registered builder at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        /// <summary>
        /// This is always true here, unlike Unity, where a scene that is loading or unloaded
        /// reports false.
        /// </summary>
        public bool isLoaded => true;
        public bool IsValid() => name != null;
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene, buildIndex = Engine.activeSceneIndex };
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName, null);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(Engine.SceneName(sceneBuildIndex) ?? ("#" + sceneBuildIndex), null);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(sceneName, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(Engine.SceneName(sceneBuildIndex) ?? ("#" + sceneBuildIndex));
        public static int sceneCountInBuildSettings => Engine.SceneCount;
    }
}
