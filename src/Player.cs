/*
 * Reads the keybinds into seven zone slots and, each frame while the game runs, marks the held
 * zone, sets reflectType and sums how long a key is held. Releasing a key while hit is false, or
 * holding any key for penaltyTime, breaks the combo and counts an error. The score is static, so
 * it carries across Player instances until resetScore, and each gain is scaled by the current
 * combo.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    [SerializeField] public Transform target; //actual middle
    [SerializeField] public Transform specialTarget; //imaginary middle for super attack
    /// <summary>
    /// Slot 3 is never filled from the keybinds; the middle key is read through hitInput_1.
    /// </summary>
    private KeyCode[] zoneInput = new KeyCode[7]; //zone input
    public int reflectType = -1;//-1 = no reflect, 0 = normal, 1 = super attack
    [SerializeField] private KeyCode hitInput_0;
    [SerializeField] private KeyCode hitInput_1;
    private float health = 100f;
    private float penaltyTime = 0.2f;
    [SerializeField] private AudioClip _clipFalseHitSound;

    /// <summary>
    /// Static, so it outlives this object until resetScore clears it.
    /// </summary>
    private static float score;
    private float combo;

    /// <summary>
    /// Has nine entries, but only zones 0 to 6 are set here.
    /// </summary>
    public bool[] zoneActive;
    public int previousZone;
    public float penaltyTimer;
    public bool hit;

    private TextMeshProUGUI scoreText;
    private TextMeshProUGUI comboText;

    public GameObject hitBad;

    //Stats
    public static Player Instance { get; private set; }
    /// <summary>
    /// A duplicate removes only this component, not its GameObject.
    /// </summary>
    void Awake(){
        if (Instance != null && Instance != this){
               Destroy(this);
            }
            else{
                Instance = this;
            }
    }
    public int TotalShots {get; set;}
    public int GoodHits {get; set;}
    public int PerfectHits {get; set;}
    public int Errors {get; set;}



    void Start()
    {
       
        zoneActive = new bool[9];
        for(int i = 0; i < zoneActive.Length; i++)
        {
            zoneActive[i] = false;
        }

        scoreText = GameObject.Find("Score").GetComponent<TextMeshProUGUI>();
        comboText = GameObject.Find("Combo").GetComponent<TextMeshProUGUI>();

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

        Errors = 0;
        PerfectHits = 0;
        GoodHits = 0;
        TotalShots = 0;
    }
    // Update is called once per frame
    void Update()
    {

        if(!PauseMenu.gameRunning)
        {
            return;//do nothing when the game is paused
        }


        // The first held key in index order wins the frame: with zones 0 and 4 both held, only
        // zone 0 is marked.
        for (int i = 0; i < zoneInput.Length; i++) //Check each zone for key events
        {
            if (Input.GetKey(zoneInput[i])) //Keydown or not
            {
               
                // Clearing the previous zone first keeps at most one held zone marked.
                zoneActive[previousZone] = false;
                zoneActive[i] = true;
                previousZone = i;

                reflectType = 0;
                penaltyTimer += Time.deltaTime;
                break;                
            }else if (Input.GetKeyUp(zoneInput[i])) //KeyUp
            {
                zoneActive[i] = false;
                penaltyTimer = 0;
                reflectType = -1;
                // The code shown here only ever clears hit, so a release counts as an error unless
                // hit is already true when the key comes up.
                if(!hit)
                {
                    Debug.Log("wrong click");
                    if(PauseMenu.gameRunning){
                        ComboIncrease(false);
                    }
                }
                hit=false;
                break;
            }
        }
        if(Input.GetKey(hitInput_1))
        {
            zoneActive[previousZone] = false;
            zoneActive[3] = true;
            previousZone = 3;

            reflectType = 1;
            // Holding a zone key and the middle key together adds the frame time twice.
            penaltyTimer += Time.deltaTime;
        }else if(Input.GetKeyUp(hitInput_1))
        {
            zoneActive[3] = false;
            penaltyTimer = 0;
            reflectType = -1;
            if(!hit)
            {
                Debug.Log("wrong click mini Super Attack");
                if(PauseMenu.gameRunning){
                    // The bad-hit effect appears at zone 3's indicator, because pressing the
                    // middle key set previousZone to 3.
                    Instantiate(hitBad, Spawner.Instance.indicatorPoints[previousZone].transform.position, hitBad.transform.rotation);
                    ComboIncrease(false);
                }
            }
            hit=false;
        }
        // At 60 frames per second, about 12 frames of holding reach 0.2 seconds.
        if(penaltyTimer >= penaltyTime) //holding mouse button for too long
        {
            Debug.Log("holding key for too long with no reason!");
            if(PauseMenu.gameRunning){
                ComboIncrease(false);
            }
            // Resetting the timer means each further 0.2 seconds of holding costs another error.
            penaltyTimer = 0;
        }
    }

    public void Hit(float damage)
    {
        health -= damage;
        ComboIncrease(false);
    }
    public void ScoreIncrease(float inc)
    {
        // Combo adds a tenth of inc per point, cut to an integer: inc 100 with combo 25 gives 100
        // + 250 = 350; a negative total is clamped at 0.
        score += inc + (int)(inc * (combo/10));
        if(score < 0)
        {
            score = 0;
        }
        scoreText.text = "Score: " + score;
     }
    /// <summary>
    /// A false argument resets the combo to 0 and counts one error.
    /// </summary>
    public void ComboIncrease(bool inc)
    {
        if(inc)
        {
            combo++;
        }else{
            combo = 0;
            Errors++;
        }
        comboText.text = "Combo: " + combo;
    }

    public float getScore()
    {
        return score;
    }
    public void resetScore()
    {
        // The score text is not refreshed here.
        score = 0;
    }
}
