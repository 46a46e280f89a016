// Stand-in for Unity's scene management (UnityEngine.SceneManagement): loading takes effect at the next frame,
// when the player loop destroys what is not kept and asks the host to build the named scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(string sceneName) => PlayerLoop.RequestScene(sceneName);
    }
}
