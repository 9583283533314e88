/*
 * Requests a single or additive scene load and calls onLoaded at once, before the new scene has
 * loaded.
 */
using UnityEngine.SceneManagement;

namespace Taltetix.FPSFramework
{
    public static class LoadingScreen
    {
        public static void LoadScene(string sceneName, bool additive, System.Action onLoaded)
        {
            SceneManager.LoadScene(sceneName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            onLoaded?.Invoke();
        }
    }
}
