/*
 * Loads scenes asynchronously behind a loading bar. The first loader survives scene changes and
 * starts loading its target scene. Later loaders, created when the loader scene opens again, hand
 * their bar to the first and destroy themselves. The static LoadScene opens scene 0 and then
 * starts loading the requested scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    public Slider loadingBar;
    public int targetSceneBuildIdx = 1;

    private AsyncOperation loadingOperation;
    private static SceneLoader instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            LoadScene();
        }
        else
        {
            instance.loadingBar = loadingBar;
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // Once the scene has loaded, the loader scene and its bar are gone.
        if (loadingOperation != null && !loadingOperation.isDone)
        {
            // Scaling by 1.1 makes a progress of 0.9 fill 99% of the bar.
            loadingBar.value = (loadingOperation.progress * 1.1f);
        }
    }

    private void LoadScene()
    {
        loadingOperation = SceneManager.LoadSceneAsync(targetSceneBuildIdx);
    }

    public static void LoadScene(int idx)
    {
        // The later loader created by scene 0 passes its fresh bar to the existing instance in its
        // Awake.
        SceneManager.LoadScene(0);
        instance.targetSceneBuildIdx = idx;
        instance.LoadScene();
    }
}
