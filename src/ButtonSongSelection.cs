using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ButtonSongSelection : MonoBehaviour
{
    public int index;
    private Button button;
    public GameObject mapImage;
    public static List<string> songNames;
    /// <summary>
    /// Shared by all buttons. -1 means no song is selected and makes Update return early.
    /// FileManager uses it to pick the song file when saving and loading beatmaps.
    /// </summary>
    public static int currentIndex = -1;
    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(() => {Click();});
        //disable edit-play button on start
        GameObject[] b = GameObject.FindGameObjectsWithTag("Edit-Play Button");
        foreach (var i in b){
            i.GetComponent<Button>().interactable = false;
        }
        // This is the same list object FileManager refills in UpdateSongs, so rescans are visible
        // here.
        songNames = FileManager.Instance.GetSongs();
    }

    void Update(){

        if(currentIndex < 0 || currentIndex >= songNames.Count){
            return;
        }else{
        if(songNames[currentIndex].Equals(button.GetComponentInChildren<TextMeshProUGUI>().text)){ // if button is selected. mark as red
            button.GetComponent<Image>().color = Color.red;
        }else{
            button.GetComponent<Image>().color = Color.white;
        }//set back to white otherwise
        }
    }

    void Click(){
        Debug.Log("Click "+index);
        currentIndex = index;
        FileManager.Instance.PlaySong(index);
        GameObject[] a = GameObject.FindGameObjectsWithTag("Edit-Play Button");
        foreach (var i in a){ //enable edit play button
            i.GetComponent<Button>().interactable = true;
        }
    }
}
