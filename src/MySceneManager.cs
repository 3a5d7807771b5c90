/*
 * Switches between the menu, level and editor scenes through public methods, and records in a
 * static flag whether the level being loaded is a custom one. One instance is kept in Instance and
 * is marked to survive scene loads. StartDemo and StartFuture also set the AudioManager song
 * before they load their scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MySceneManager : MonoBehaviour
{
    /// <summary>
    /// This is the definition of singleton pattern
    /// </summary>
    public static MySceneManager Instance;

    public static bool customLevel = false;

    private void Awake()
    {
        // A second copy that arrives with a later scene is destroyed, so Instance keeps pointing
        // at the first one.
        if(Instance != null && Instance != this)
        {
            Destroy(gameObject);    
        }
        else
        {
            Instance = this;
        }
        DontDestroyOnLoad(this);
    }


    public void QuitGame()
    {
        // Saving comes before Application.Quit so that FileManager writes its data first; in the
        // editor Quit does nothing, so only the save takes effect.
        FileManager.Instance.Save();
        Application.Quit();
    }

    public void StartDemo()
    {
        customLevel = false;

        AudioManager.Instance.song = AudioManager.Instance.song_1;
        SceneManager.LoadScene("Fantasy");
    }

    public void StartCustom()
    {
        // The flag stays true until StartDemo clears it, and isCustomLevel reads it back;
        // StartFuture leaves it unchanged.
        customLevel = true;

        //Load a random scene
        if (Random.value > 0.5)
        {
            SceneManager.LoadScene("Fantasy");
        }
        else
        {
            SceneManager.LoadScene("Future");
        }
    }

    public void Options()
    {
    }

    //Load the main menu scene
    public void BackToMenu()
    {
        Time.timeScale = 1; //In case that the pause menu calls this function

        Player player = Player.Instance;
        if (player != null) {
            player.resetScore();
        }

        SceneManager.LoadScene("MainMenu");
    }

    public void StartEditor()
    {
        SceneManager.LoadScene("EditorLevel");
    }
    public void StartFuture()
    {
        AudioManager.Instance.song = AudioManager.Instance.song_2;
        SceneManager.LoadScene("Future");
    }

    public bool isCustomLevel()
    {
        return customLevel;
    }

}
