/*
 * Holds an Inspector-set keybind number; Toggle and Awake are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeybindToggle : MonoBehaviour
{
    public int keybind;
    public void Toggle()
    {
    }

    void Awake(){
    }
}
