using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the current key bindings in the static keys, which Player, the editor and FileManager all
/// read. Also drives the rebinding menu.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager Instance;
    private Color32 normal = new Color32(102, 255, 182, 255);
    private Color32 selected = new Color32(255, 250, 102, 255);
    /// <summary>
    /// The keys are binding names. OnGUI stores under currentKey.name, so each menu label object
    /// must carry the same name.
    /// </summary>
    public static Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>(); //dictionary to store current keybinds for the game

    //all keys in keybind menu
    public TextMeshProUGUI left1;
    public TextMeshProUGUI left2;
    public TextMeshProUGUI left3;
    public TextMeshProUGUI middle;
    public TextMeshProUGUI right1;
    public TextMeshProUGUI right2;
    public TextMeshProUGUI right3;
    private GameObject currentKey;

    void Awake()
    {
        
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdateValues();

    }

    void OnGUI() //is called when an input happens
    {
        if(currentKey != null){
            Event e = Event.current;
            if (e.isKey)
            {
                // Escape cancels. A key already bound to any slot, including the one being
                // rebound, is refused, so no two slots share a key.
                if (e.keyCode == KeyCode.Escape || keys.ContainsValue(e.keyCode)) //dont allow this key as input, reset to normal color
                {
                    currentKey.GetComponentInParent<Image>().color = normal;
                    currentKey = null;
                    return;
                }
                
                // Only the dictionary changes here. The file is written when FileManager.Save
                // runs.
                keys[currentKey.name] = e.keyCode; //store new keybind in dictionary and change text to new key
                currentKey.GetComponent<TextMeshProUGUI>().text = e.keyCode.ToString();
                currentKey.GetComponentInParent<Image>().color = normal;
                currentKey = null;
            }
        }
    }

    /// <summary>
    /// Only one key waits for input at a time. Selecting another restores the previous highlight.
    /// </summary>
    public void ChangeKey(GameObject key) //when a new key gets selected
    {
        if(currentKey != null)
        {
            currentKey.GetComponentInParent<Image>().color = normal;//if currentkey was not null -> set to default color
        }
        currentKey = key;
        currentKey.GetComponentInParent<Image>().color = selected;

    }

    public void RestoreDefault() //when click restore default or when key doesnt exist reset
    {
        // Same defaults as Startv2, but assigned by index, so existing entries are overwritten.
        keys["left1"] = KeyCode.A;
        keys["left2"] = KeyCode.S;
        keys["left3"] = KeyCode.D;
        keys["middle"] = KeyCode.Space;
        keys["right1"] = KeyCode.J;
        keys["right2"] = KeyCode.K;
        keys["right3"] = KeyCode.L;
        UpdateValues();
    }

    public void UpdateValues() //update the text of the keybinds in the keybind menu
    {
        left1.text = keys["left1"].ToString();
        left2.text = keys["left2"].ToString();
        left3.text = keys["left3"].ToString();
        middle.text = keys["middle"].ToString();
        right1.text = keys["right1"].ToString();
        right2.text = keys["right2"].ToString();
        right3.text = keys["right3"].ToString();
    }

    /// <summary>
    /// Uses Dictionary.Add, which throws on an existing key, so this can run only once per process.
    /// </summary>
    public void Startv2() //dummy created to not mess with Scene manager logic (FileManagerv2 replaced fileManager awaken)
    {
        keys.Add("left1", KeyCode.A);
        keys.Add("left2", KeyCode.S);
        keys.Add("left3", KeyCode.D);
        keys.Add("middle", KeyCode.Space);
        keys.Add("right1", KeyCode.J);
        keys.Add("right2", KeyCode.K);
        keys.Add("right3", KeyCode.L);
        UpdateValues();
    }
}
