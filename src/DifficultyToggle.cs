using UnityEngine;
using UnityEngine.UI;

public class DifficultyToggle : MonoBehaviour
{
    public int difficulty;
    public void Toggle()
    {
        AudioManager.difficulty = difficulty;
    }

    void Awake(){
        // At load, turns this toggle on when it matches the stored difficulty. Toggle writes this
        // button's value back when chosen.
        if(AudioManager.difficulty == difficulty){ // if the saved preference is equal to this button, toggle it on
            Debug.Log("difficulty "+difficulty);
            GetComponent<Toggle>().isOn = true;
            Debug.Log(GetComponent<Toggle>().isOn);
        }
    }
}
