using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Records a beatmap while the current song plays. Each zone key press stores the elapsed time and
/// the zone index as one entry.
/// </summary>
public class LevelEditorScript : MonoBehaviour
{
    /// <summary>
    /// Seven slots, so each index matches a beatmap spawn position 0-6. Slot 3 is left unset
    /// because the middle key is read from hitInput_1.
    /// </summary>
    [SerializeField]
    private KeyCode[] zoneInput = new KeyCode[7];

    /// <summary>
    /// Entries are kept in press order. The time is seconds of unpaused editor time, added up from
    /// frame deltas.
    /// </summary>
    public List<(float time, int spawn, int enemy, int projectile)> beatmap = new List<(float time, int spawn, int enemy, int projectile)>();

    public AudioSource source;
    public Button play;
    public Button pause;
    public Button quit;
    public TMPro.TextMeshProUGUI myText;
    [SerializeField] private KeyCode hitInput_0;
    [SerializeField] private KeyCode hitInput_1;
    public List<GameObject> indicators = new List<GameObject>();
    private float timer;
    public List<int> alreadyAdded = new List<int>();
    private bool isPaused;
    private int counter;
    private IEnumerator coroutine;

    // Start is called before the first frame update
    void Start()
    {
        // left zone
        zoneInput[0] = InputManager.keys["left1"];
        zoneInput[1] = InputManager.keys["left2"];
        zoneInput[2] = InputManager.keys["left3"];
        //right zone
        zoneInput[4] = InputManager.keys["right1"];
        zoneInput[5] = InputManager.keys["right2"];
        zoneInput[6] = InputManager.keys["right3"];
        //mid zone
        hitInput_1 = InputManager.keys["middle"];

        for (int i = 0; i < 3; i++){
            indicators.Add(GameObject.Find("Indicator_"+(i+1)));
        }
        // The null entry keeps indicators[i] aligned with zoneInput[i] across slot 3.
        indicators.Add(null);
        indicators.Add(GameObject.Find("Indicator_" + 7));
        indicators.Add(GameObject.Find("Indicator_" + 8));
        indicators.Add(GameObject.Find("Indicator_" + 9));


        AudioManager.Instance.audioSource.clip = AudioManager.Instance.song;
        source = AudioManager.Instance.audioSource;
        // Stop then Play restarts the clip from the beginning. The pauseSong call below halts it
        // at once, so playback waits for the play button.
        source.Stop();
        source.Play();
        source.loop = false;

        // Start paused. Update returns early while paused, so the timer does not advance.
        pauseSong();

        play.onClick.AddListener(playSong);
        pause.onClick.AddListener(pauseSong);
    }

    // Update is called once per frame
    void Update()
    {
        if (isPaused)
        {
            return;
        }

        for (int i = 0; i < zoneInput.Length; i++) //Check each zone for key events
        {
            if (i ==3) { //middle zone is handled separately
                continue;
            }
            if (Input.GetKeyDown(zoneInput[i])) //Keydown -> Click at this time and Zone
            {
                if(alreadyAdded.Contains(i)){ //reapeat clicking doesnt stack a shockwave
                    break;
                }
                AddToBeatmap(timer, i, 0, 0);
                alreadyAdded.Add(i);
                indicators[i].GetComponent<MeshRenderer>().material.EnableKeyword("_EMISSION"); //activate static indicator 

                // Only one press is handled per frame because of the break, so counter is 1 at the
                // check below and starts the glow reset.
                counter++;
                alreadyAdded.Clear();
                alreadyAdded.Add(i);
                break;                    
            }
        }
        if (Input.GetKeyDown(hitInput_1)) // mini super attack
        {
            // The middle key stores spawn 3 with projectile type 1.
            AddToBeatmap(timer, 3, 0, 1);
        }
        if(timer >= source.clip.length){ // editor is still storing shockwaves after the song
            myText.gameObject.SetActive(true);
            myText.text = "The Song is over press quit/save to exit the editor";
        }
        // This is advanced by frame time rather than read from the audio source, so stored times
        // follow frame pacing.
        timer += Time.deltaTime;
        if(counter == 1){ // reset static indicator after delayed time
            coroutine = destroyGlow();
            StartCoroutine(coroutine);
            counter = 0;
        }
    }

    /// <summary>
    /// After one second, turns emission off on every zone indicator except the null slot 3,
    /// whichever key lit it, and lets the last zone be recorded again.
    /// </summary>
    IEnumerator destroyGlow() //reset static indicator after delayed time
        {
        yield return new WaitForSeconds(1.0f);
        for(int i = 0; i < zoneInput.Length; i++){
            if(i != 3){
                indicators[i].GetComponent<MeshRenderer>().material.DisableKeyword("_EMISSION");
            }
        }
        alreadyAdded.Clear();
    }

    void playSong() //play button 
    {
        myText.gameObject.SetActive(false);
        play.interactable = false;
        pause.interactable = true;

        source.UnPause();
        isPaused = false;
    }

    void pauseSong() //pause the Song
    {
        play.interactable = true;
        pause.interactable = false;

        source.Pause();
        isPaused = true;
    }

    public void AddToBeatmap(float time, int spawn, int enemy, int projectile)
    {
        beatmap.Add((time, spawn, enemy, projectile));
    }

    /// <summary>
    /// Stops the audio, then hands the beatmap to FileManager, which writes it next to the selected
    /// song.
    /// </summary>
    public void QuitAndSave() // quit the editor and save the beatmap
    {
        source.Stop();
        FileManager.Instance.SaveBeatmap(beatmap);
        MySceneManager.Instance.BackToMenu();
    }
}
