/*
 * Wraps SceneManager.LoadScene so scenes can be loaded from UI events through the instance
 * methods, or from code through the static ones. Scenes are chosen by name or build index, or the
 * active scene is reloaded. The no-name instance LoadScene uses the serialized scene field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public string scene;
    public void LoadScene(LoadSceneMode LoadSceneMode = LoadSceneMode.Single) { SceneManager.LoadScene(scene, LoadSceneMode); }
    public static void LoadSceneStatic(string SceneName, LoadSceneMode LoadSceneMode = LoadSceneMode.Single) { SceneManager.LoadScene(SceneName, LoadSceneMode); }
    public static void LoadSceneStatic(int BuildIndex, LoadSceneMode LoadSceneMode = LoadSceneMode.Single) { SceneManager.LoadScene(BuildIndex, LoadSceneMode); }

    /// <summary>
    /// A call with just a name or index binds to these one-parameter overloads rather than the
    /// optional-mode ones, and they also load in Single mode.
    /// </summary>
    public static void LoadSceneStatic(string SceneName) { SceneManager.LoadScene(SceneName); }
    public static void LoadSceneStatic(int BuildIndex) { SceneManager.LoadScene(BuildIndex); }

    /// <summary>
    /// Reloads the active scene by name in Single mode, which replaces every open scene and so
    /// discards current scene state.
    /// </summary>
    public static void RestartSceneStatic() { SceneManager.LoadScene(SceneManager.GetActiveScene().name); }



    public void LoadScene(string SceneName, LoadSceneMode LoadSceneMode = LoadSceneMode.Single) { SceneManager.LoadScene(SceneName, LoadSceneMode); }
    public void LoadScene(int BuildIndex, LoadSceneMode LoadSceneMode = LoadSceneMode.Single) { SceneManager.LoadScene(BuildIndex, LoadSceneMode); }

    public void LoadScene(string SceneName) { SceneManager.LoadScene(SceneName); }
    public void LoadScene(int BuildIndex) { SceneManager.LoadScene(BuildIndex); }

    public void RestartScene() { SceneManager.LoadScene(SceneManager.GetActiveScene().name); }
}
