/*
 * Runs a song level. It readies the shared AudioManager source, waits for the M key to start
 * playback, and feeds each frame's output and spectrum into an Analyzer. Unless the level uses its
 * own beatmap, it turns AudioProcessor beats into Spawner beatmap entries. Once the clip's length
 * has elapsed it shows a level-over popup that starts the Future scene on M, or a final game-over
 * popup with score and accuracy stats.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using TMPro;
using Random = System.Random;

public class frequency : MonoBehaviour
{
    public bool medium = true;
    private float eventTimer = 5f;
    private bool firstFrame = true;
    /// <summary>
    /// Countdown in seconds passed to updateTimer after the level ends; levelOver decreases it by
    /// the frame time.
    /// </summary>
    private float counter = 5f;

    /// <summary>
    /// While this is true, Update returns early. It starts true, so nothing proceeds until M is
    /// pressed while the game is running.
    /// </summary>
    private bool resumeKeyActivated = true;

    private float[] spectrum;
    public Analyzer realtime;
    public AudioSource source;
    int sampleRate;
    int beatcounter;
    public calcFreq test;
    public bool easy;
    public bool hard;
    private int hash;
    private float[] decibles;
    public Button backToMenuButton;
    public TextMeshProUGUI textField;
    public TextMeshProUGUI textFieldStats;
    public TextMeshProUGUI score;
    public GameObject statsWindow;
    private bool lastLevel;
    private float songTimer;
    public Animator animator;
    private bool doOnce = true;
    public TextMeshProUGUI pressText;
    private KeyCode closePopUpKey = Spawner.closePopUpKey;
    private float timer;
    private bool pressedKey;

    public GameObject firework;

    // Start is called before the first frame update
    private void Start()
    {
        firework.SetActive(false);
        AudioManager.Instance.audioSource.clip = AudioManager.Instance.song;
        source = AudioManager.Instance.audioSource;

        AudioManager.Instance.audioSource.Stop();
        
        // Play followed by Pause leaves the source paused at the start of the clip until the M key
        // resumes it.
        AudioManager.Instance.audioSource.Play();
        AudioManager.Instance.audioSource.Pause();
        AudioManager.Instance.audioSource.loop = false;
        decibles = new float[1024];
        spectrum = new float[1024]; // if you compare, its the same size as the spectrum data array
        realtime = new Analyzer(); // load analyzer on start
        sampleRate = AudioSettings.outputSampleRate;

        var processor = FindObjectOfType<AudioProcessor>();
        processor.onBeat.AddListener(beatDetected);

        processor.onSpectrum.AddListener(onSpectrum);
        // Difficulty 0 selects easy, 1 selects medium, and any other value selects hard.
        if (AudioManager.difficulty == 0)
        {
            realtime.setEasy();
        }
        else if(AudioManager.difficulty == 1)
        {
            realtime.setMedium();
        }
        else
        {
            realtime.setHard();
        }
        
        // Custom levels and the Future scene count as the last level, so finishing them goes to
        // gameOver instead of levelOver.
        if (!MySceneManager.Instance.isCustomLevel())
        {
            Debug.Log("Not custom");
            if (SceneManager.GetActiveScene().name.Equals("Future"))
            {
                Debug.Log("last level");
                backToMenuButton.enabled = false;
                backToMenuButton.gameObject.SetActive(false);
                resumeKeyActivated = true;
                textField.text = "We are in the Future dimension. This is the end game now!";
                lastLevel = true;
            }
            Debug.Log("not last level");
        }
        else
        {
            lastLevel = true;
            Debug.Log("Custom Song");
        }

        Debug.Log("Difficulty = " + AudioManager.difficulty);
    
    }

    private void gameOver()
    {
        animator.enabled = true;
        PauseMenu.gameRunning = false;
        textField.text = "Congratulations you have finished the game your score is : " + Player.Instance.getScore() +
                         " \n Press M to go back";
        pressText.enabled = false;
        animator.SetBool("openPopUp", true);
        animator.SetBool("closePopUp", false);
        // Accuracy is hits divided by shots plus errors, truncated to a whole percent; 0.8765
        // becomes 87.
        float accuracy = (float)(Player.Instance.PerfectHits + Player.Instance.GoodHits) / (Player.Instance.TotalShots + Player.Instance.Errors);
        accuracy = (int)(accuracy * 100);
        accuracy = accuracy / 100;
        accuracy *= 100;
        statsWindow.SetActive(true);
        textFieldStats.text = "Total shots: " + Player.Instance.TotalShots + "\n";
        textFieldStats.text = textFieldStats.text + "Perfect hits: " + Player.Instance.PerfectHits + "\n";
        textFieldStats.text = textFieldStats.text + "Good hits: " + Player.Instance.GoodHits + "\n";
        textFieldStats.text = textFieldStats.text + "Errors: " + Player.Instance.Errors + "\n";
        textFieldStats.text = textFieldStats.text + "Your accuracy was: " + accuracy  + "%\n";
        
        
        firework.SetActive(true);
        // This is called every frame after the song ends, so pressing M while the popup shows
        // returns to the menu.
        if (Input.GetKeyDown(KeyCode.M))
        {
            MySceneManager.Instance.BackToMenu();
        }
    }

    private void updateTimer(float currentTime)
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            pressedKey = true;
        }
        
        currentTime++;
        float minutes = Mathf.FloorToInt(currentTime / 60);
        float seconds = Mathf.FloorToInt(currentTime % 60);

        float accuracy = (float)(Player.Instance.PerfectHits + Player.Instance.GoodHits) / (Player.Instance.TotalShots + Player.Instance.Errors);
        accuracy = (int)(accuracy * 100);
        accuracy = accuracy / 100;
        accuracy *= 100;
        
        textField.text = "Your reflection has escaped to another dimension. Your currrent Score is: " + Player.Instance.getScore() + "\n Press M to follow your reflection\n";
        statsWindow.SetActive(true);
        textFieldStats.text = "Total shots: "+Player.Instance.TotalShots+"\n";
        textFieldStats.text = textFieldStats.text + "Perfect hits: "+Player.Instance.PerfectHits+"\n";
        textFieldStats.text = textFieldStats.text + "Gpod hits: "+Player.Instance.GoodHits+"\n";
        textFieldStats.text = textFieldStats.text + "Errors: " + Player.Instance.Errors+ "\n";
        textFieldStats.text = textFieldStats.text + "Your accuracy was: " + accuracy + "%\n";
        // The popup animation starts only on the first call; the text and stats are rewritten
        // every frame.
        if (doOnce)
        {
            animator.enabled = true;
            doOnce = false;
            pressText.enabled = false;
            animator.SetBool("openPopUp", true);
            animator.SetBool("closePopUp", false);
        }
    }

    private void levelOver()
    {
        
        PauseMenu.gameRunning = false;
        // Each frame after the song ends refreshes the popup until M is pressed, and then the
        // Future scene starts.
        if (!pressedKey)
        {
            counter -= Time.deltaTime;
            updateTimer(counter);
        }
        else
        {
            MySceneManager.Instance.StartFuture();
        }
        
    }

    void beatDetected()
    {
       if (AudioManager.ownBeatmap)
       {
           return;
       }
       // Random.Range with ints excludes the maximum, so values 0 to 6 are drawn and 3 is redrawn,
       // leaving six possible values. The entry is stamped with the source's current playback
       // time.
       int val = UnityEngine.Random.Range(0, 7);
       
       // middle triple spams the screen :DD
       while (val == 3)
       {
           val = UnityEngine.Random.Range(0, 7);
       }
       
       
       Spawner.Instance.AddToBeatmap(source.time, val, 0, 0);
    }
    
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.M) & resumeKeyActivated && PauseMenu.gameRunning)
        {
            AudioManager.Instance.audioSource.Play();
            resumeKeyActivated = false;
        }

        if (resumeKeyActivated)
        {
            return;
        }
        
        songTimer += Time.deltaTime;
        if (!MySceneManager.Instance.isCustomLevel())
        {
                // songTimer counts only time after playback started and is compared to the clip
                // length to detect the end; custom levels always take the game-over branch.
                if (!lastLevel && songTimer >= source.clip.length)
                {
                    levelOver();
                }
                else if (songTimer >= source.clip.length)
                {

                    if (Input.GetKeyDown(KeyCode.M))
                    {
                        pressedKey = true;
                    }
                    gameOver();
                    
                }
        }
        else
        {
            if (songTimer >= source.clip.length)
            {
                gameOver();
            }
            
        }
        
        // With a custom beatmap, no audio analysis or random events run.
        if (AudioManager.ownBeatmap)
        {
            return;
        }
        
        source.GetOutputData(decibles, 0);
        source.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);
        if (firstFrame)
        {
            // The first analysed spectrum seeds UnityEngine.Random, so later random picks, such as
            // beatDetected's values, follow from the song's opening audio.
            hash = (int)(realtime.calcuateSumAverage(spectrum) * 1000000000f);
            firstFrame = false;
            UnityEngine.Random.InitState(hash);
        }  
        realtime.calculateBeats(spectrum, source.time, decibles);

        // In the last 2 seconds of the clip the pending beatmap is cleared on every frame.
        if (songTimer >= source.clip.length - 2)
        {
            Spawner.Instance.beatmap.Clear();
        }

        // Flags a random event on the Analyzer; triggerEvent sets the odds.
        if (triggerEvent())
        {
            realtime.eventTrigger = true;
        }
    }

    private void onSpectrum(float[] spectrum)
    {
        // Debug view: draws one vertical line per bin at x equal to the bin index, with the bin's
        // value as its height.
        for (int i=0;i<spectrum.Length;i++)
        {
            Vector3 start = new Vector3(i, 0,0);
            Vector3 end = new Vector3(i, spectrum[i], 0);
            Debug.DrawLine(start, end);
        }
    }

    private bool triggerEvent()
    {
        // 5/ (scene_length_in_seconds * fps)
        double triggerEarliness = 0.0008;
        // A per-frame chance of 0.0008 gives about one event per 1250 frames, roughly every 21 s
        // at 60 fps.
        float rand = UnityEngine.Random.value;

        if (rand <= triggerEarliness)
        {
            return true;
        }
        
        return false;
    }
}
