using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DropDownList : MonoBehaviour
{
   public GameObject button;
   public RectTransform content;

    // Start is called before the first frame update
    void Start()
    {
        UpdateList();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateList(){

        // Old buttons are cleared first, so repeated calls don't duplicate entries.
        foreach (RectTransform child in content){ //destroy old buttons
             GameObject.Destroy(child.gameObject);
        }

        // Rescans the folder before building, so button index i matches songFiles[i] in
        // FileManager.
        FileManager.Instance.UpdateSongs(); // update list of songs
        List<string> list = FileManager.Instance.GetSongs();
        for(int i = 0; i < list.Count; i++){ // create buttons equal to songs
            GameObject b = Instantiate(button, content);
            b.GetComponent<ButtonSongSelection>().index = i;
            b.GetComponentInChildren<TextMeshProUGUI>().text = list[i];
            // The map icon shows only when a .beatmap file exists beside the song.
            b.GetComponent<ButtonSongSelection>().mapImage.SetActive(FileManager.Instance.MapExists(i));

        }
    }


}
