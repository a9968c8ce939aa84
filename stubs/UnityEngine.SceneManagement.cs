// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): loading a scene records its number and closes the race scene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int loaded = -1;   // host: the scene asked for, -1 while none

        public static void LoadScene(int sceneBuildIndex)
        {
            loaded = sceneBuildIndex;
            host.roots.Clear();
        }
    }
}
