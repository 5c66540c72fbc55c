// Stand-in for the Unity engine, which is not rebuilt here: scene loads by build index or name,
// taking effect at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings { get { return Engine.scenes.Count; } }

        public static Scene GetActiveScene()
        {
            int i = Engine.activeScene;
            return new Scene { buildIndex = i, name = i >= 0 ? Engine.scenes[i].Key : null };
        }

        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }

        public static void LoadScene(string sceneName) { Engine.RequestScene(Engine.scenes.FindIndex(s => s.Key == sceneName)); }

        public static void LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); }

        public static void LoadSceneAsync(string sceneName) { LoadScene(sceneName); }
    }
}
