using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of the loading scene: loads the level that LevelManager asked for.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    public static string levelToLoad;

    void Start()
    {
        // Levels are started from a window, which paused the game.
        Time.timeScale = 1;
        SceneManager.LoadScene(levelToLoad);
    }
}
