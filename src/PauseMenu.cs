/*
 * Toggles a pause state with a key. Pausing freezes time, shows the menu and pauses the
 * AudioManager source, and Resume undoes all three and also hides the options panel.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public static PauseMenu Instance { get; private set; }
    public static bool gameRunning = true;

    [SerializeField] KeyCode pauseInput = KeyCode.Escape;

    public GameObject menu;
    public GameObject options;

    // Start is called before the first frame update
    void Start()
    {
        // gameRunning is static and outlives the scene, so it is reset on each start; otherwise a
        // scene entered while paused would treat the first key press as Resume.
        gameRunning = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(pauseInput))
        {
            if (gameRunning)
            {
                Pause();
            }
            else
            {
                Resume();
            }
        }
    }

    void Pause()
    {
        Time.timeScale = 0f;
        menu.SetActive(true);
        AudioManager.Instance.audioSource.Pause();
        gameRunning = false;
    }

    public void Resume()
    {
        menu.SetActive(false);
        options.SetActive(false);
        
        Time.timeScale = 1f;
        gameRunning = true;
        AudioManager.Instance.audioSource.UnPause();
    }
}
