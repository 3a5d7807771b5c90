/*
 * Persistent singleton that owns a GameData folder under the persistent data path: on Start it
 * seeds the default keybinds, loads or writes the settings file, and lists the mp3 songs in that
 * folder. songFiles and songNames are static lists kept in step by UpdateSongs, so one index names
 * the same song in both, and ButtonSongSelection.currentIndex picks the song for SaveBeatmap and
 * LoadBeatmap. Each song's beatmap sits beside its mp3 with the same base name and a .beatmap
 * extension. Songs are loaded by a coroutine and handed to AudioManager to play. Start must have
 * run before the other methods, since the lists and paths are only set there.
 */
using System.IO;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;

public class FileManager : MonoBehaviour
{

    /// <summary>
    /// Song file names without their extension, in the same order as songFiles.
    /// </summary>
    public static List<string> songNames;

    public static FileManager Instance;
    private string version = "0.9a";
    private static List<FileInfo> songFiles;
    private static string path;
    private static DirectoryInfo resources;
    private static FileInfo saveGame; //settings save file

    /// <summary>
    /// The first instance becomes Instance; any later one destroys its own GameObject.
    /// </summary>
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
        DontDestroyOnLoad(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Seeds the seven default keybinds first, because CreateSave and LoadSave both read
        // InputManager.keys by those seven names.
        InputManager.Instance.Startv2();
        songFiles = new List<FileInfo>();
        songNames = new List<string>();

        path = Application.persistentDataPath + "/" + "GameData";
        Debug.Log("Creating Directory...");
        Debug.Log(path);

        // CreateDirectory returns the existing folder when it is already there, so this is safe to
        // repeat on every start.
        resources = Directory.CreateDirectory(path);
        saveGame = new FileInfo(path + "/Save");

        if(!saveGame.Exists) //no save presen -> create
        {
            CreateSave();
        }else{
            LoadSave();
        }

        

        UpdateSongs();
    }
    public void UpdateSongs()
    {
        // Both lists are emptied and refilled together, so songNames[i] always names songFiles[i].
        songFiles.Clear();
        songNames.Clear();
         foreach (var file in GetFiles()) //get all mp3 files and safe them in container
        {
            songFiles.Add(file);
            // Cuts the last four characters, the ".mp3" extension: "Track.mp3" gives "Track".
            songNames.Add(file.Name.Substring(0, file.Name.Length - 4));
        }
    }

    public IEnumerable<FileInfo> GetFiles(){
        // Matches files in the GameData folder itself, not in its subfolders.
        return resources.EnumerateFiles("*.mp3");
    }

    private void CreateSave() //create savefile
    {
        using (FileStream fs = saveGame.Create())
        {
            // Five lines are written: header, then "Volume: 75" style values, difficulty and seven
            // comma-joined key names with no spaces, because LoadSave splits each line on a space
            // and reads the second part. Volumes become whole percentages, truncated: 0.755 gives
            // 75.
            string save = "Settings... version " + version+"\n";
            save += "Volume: " + (int)(AudioManager.musicVolume * 100) + "\n";
            save += "Soundeffects: " + (int)(AudioManager.soundEffectVolume * 100) + "\n";
            save += "Difficulty: " + AudioManager.difficulty + "\n";
            save += "Keybind: "+ InputManager.keys["left1"] + "," + InputManager.keys["left2"] + "," + InputManager.keys["left3"] + "," 
                    + InputManager.keys["middle"] + "," + InputManager.keys["right1"] + "," + InputManager.keys["right2"] + "," + InputManager.keys["right3"] + "\n";
            
            // GetBytes writes no byte-order mark, so the file begins with the header text that
            // LoadSave compares.
            byte[] info = new UTF8Encoding(true).GetBytes(save);
            fs.Write(info, 0, info.Length);
        }
    }

    private void LoadSave() //check each line and store values into preferences
    {
        bool save = false;


        using (StreamReader sr = saveGame.OpenText())
        {
            string lineS = "";
            int line = 0;
            try 
            { 
            while ((lineS = sr.ReadLine()) != null)
            {
                Debug.Log("line: "+line+" "+lineS);
                if(line == 0) //version
                {
                    // A wrong header does not stop reading; the later lines are still loaded, and
                    // the rewrite below then stores those values under the current header.
                    if(!lineS.Equals("Settings... version " + version)){ //this save is not the right version!
                        Debug.Log("old save! Recreating SaveFile");
                        save = true;
                    }else{
                        Debug.Log("save ok, continue");
                    }

                }else if(line == 1) //volume
                {
                    // "Volume: 75" splits into "Volume:" and "75", giving 75 / 100 = 0.75.
                    AudioManager.musicVolume = float.Parse(lineS.Split(' ')[1])/100f;

                }else if(line == 2){ //soundeffects 
                    AudioManager.soundEffectVolume = float.Parse(lineS.Split(' ')[1])/100f;
                }
                else if(line == 3)
                { //difficulty
                    AudioManager.difficulty = int.Parse(lineS.Split(' ')[1]);
                }else if (line ==4){ //keybinds
                    // "Keybind: A,S,D,Space,J,K,L" yields seven KeyCode names; fewer names or an
                    // unknown name throws and lands in the catch below.
                    string[] keyCodeNames = lineS.Split(' ')[1].Split(',');

                    InputManager.keys["left1"] = (KeyCode)Enum.Parse(typeof(KeyCode), keyCodeNames[0]);
                    InputManager.keys["left2"] = (KeyCode)Enum.Parse(typeof(KeyCode), keyCodeNames[1]);
                    InputManager.keys["left3"] = (KeyCode)Enum.Parse(typeof(KeyCode), keyCodeNames[2]);
                    InputManager.keys["middle"] = (KeyCode)Enum.Parse(typeof(KeyCode), keyCodeNames[3]);
                    InputManager.keys["right1"] = (KeyCode)Enum.Parse(typeof(KeyCode), keyCodeNames[4]);
                    InputManager.keys["right2"] = (KeyCode)Enum.Parse(typeof(KeyCode), keyCodeNames[5]);
                    InputManager.keys["right3"] = (KeyCode)Enum.Parse(typeof(KeyCode), keyCodeNames[6]);

                    InputManager.Instance.UpdateValues(); //make sure displayed text is up to date
                }
                
                
                line++;
            }

            }catch(Exception e){// isnt too good but should do. reset the save file if its the wrong format
                Debug.LogError("wrong format! Recreating SaveFile");
                Debug.LogError(e);
                save = true;
            }

        }

        // Runs after the reader's using block has closed the file, so the delete does not meet an
        // open handle.
        if(save){
            File.Delete(saveGame.FullName); //delete and recreate the save file
            CreateSave();
        }
    }

    /// <summary>
    /// Writes the same five-line format as CreateSave; Create truncates any existing settings file.
    /// </summary>
    public void Save() // save preferences 
    {
        using (FileStream fs = saveGame.Create())
        {
            string save = "Settings... version " + version+"\n";
            save += "Volume: " + (int)(AudioManager.musicVolume * 100) + "\n";
            save += "Soundeffects: " + (int)(AudioManager.soundEffectVolume * 100) + "\n";
            save += "Difficulty: " + AudioManager.difficulty + "\n";
            save += "Keybind: "+ InputManager.keys["left1"] + "," + InputManager.keys["left2"] + "," + InputManager.keys["left3"] + "," 
                    + InputManager.keys["middle"] + "," + InputManager.keys["right1"] + "," + InputManager.keys["right2"] + "," + InputManager.keys["right3"] + "\n";
            
            byte[] info = new UTF8Encoding(true).GetBytes(save);
            fs.Write(info, 0, info.Length);
        }
    }

    /// <summary>
    /// Needs ButtonSongSelection.currentIndex to be a valid index into songFiles, which it only
    /// becomes after a song button is clicked.
    /// </summary>
    public void SaveBeatmap(List<(float time, int spawn, int enemy, int projectile)> map) // write a beatmap file with current song data
    {
        FileInfo songFile = songFiles[ButtonSongSelection.currentIndex];
        // "GameData/Track.mp3" becomes "GameData/Track.beatmap".
        FileInfo mapInfo = new FileInfo(songFile.FullName.Substring(0, songFile.FullName.Length - 4) + ".beatmap");

        if(mapInfo.Exists){
            Debug.Log("map already exists. replace");
            File.Delete(mapInfo.FullName);
        }


        using (FileStream fs = mapInfo.Create())
        {
            string save = "Beatmap for the song \""+songNames[ButtonSongSelection.currentIndex]+"\". Format meaning: time, position [0-6| 3 reserved], enemy type [0,1], projectile type [0,1]\n";           
            foreach((float t, int s, int e, int p) in map)
            {
                save += t+" "+s+" "+e+" "+p+"\n";
            }
            byte[] info = new UTF8Encoding(true).GetBytes(save);
            fs.Write(info, 0, info.Length);
        }
    }

    /// <summary>
    /// Replaces AudioManager's beatmap and sets ownBeatmap even when parsing stopped partway.
    /// Without a map file it only clears ownBeatmap.
    /// </summary>
    public void LoadBeatmap() //similar to savefile load. read contents and store them in the audiomanager beatmap
    {
        List<(float time, int spawn, int enemy, int projectile)> beatmap
            = new List<(float time, int spawn, int enemy, int projectile)>();
        FileInfo songFile = songFiles[ButtonSongSelection.currentIndex];
        FileInfo mapInfo = new FileInfo(songFile.FullName.Substring(0, songFile.FullName.Length - 4) + ".beatmap");

        
        if(!mapInfo.Exists){
            Debug.Log("map doesnt exist!");
            AudioManager.ownBeatmap = false; //the shots come from the beats found in the song
            return;
        }

        using (StreamReader sr = mapInfo.OpenText())
        {
            string lineS = "";
            int line = 0;
            try
            {
                while ((lineS = sr.ReadLine()) != null)
                {
                    Debug.Log("line: " + line + " " + lineS);
                    if (line == 0)
                    {
                        //first line is just info
                    }
                    else
                    {
                        // "1.5 2 0 0" gives t = 1.5, s = 2, e = 0, p = 0; a line with fewer than
                        // four fields throws and ends the reading, keeping the entries already
                        // added.
                        string[] arr = lineS.Split(' '); //first value is float/rest is int [time, spawn, enemy, projectile]
                        float t = float.Parse(arr[0]);
                        int s = int.Parse(arr[1]);
                        int e = int.Parse(arr[2]);
                        int p = int.Parse(arr[3]);
                        
                        beatmap.Add((t, s, e, p));
                    }
                    line++;
                }
            }
            catch (System.Exception)
            {
                Debug.LogError("wrong format!");
            }
        }

        AudioManager.Instance.beatMap = beatmap;
        AudioManager.ownBeatmap = true;
    }

    public void PlaySong(int index) //play song (gets called when selecting song and coroutine to play song)
    {
        Debug.Log("Play " + index);
        // The path comes from songFiles, so index must be below its count.
        StartCoroutine(LoadMusic(songFiles[index].FullName));
    }

    private IEnumerator LoadMusic(string songPath) //load song-mp3 into UnityWebRequest
    {
        if (File.Exists(songPath))
        {
            using (UnityWebRequest uwr = UnityWebRequestMultimedia.GetAudioClip("file://" + songPath, AudioType.MPEG))
            {
                ((DownloadHandlerAudioClip)uwr.downloadHandler).streamAudio = true;

                // Suspends the coroutine until the request finishes.
                yield return uwr.SendWebRequest();
                DownloadHandlerAudioClip dh = ((DownloadHandlerAudioClip)uwr.downloadHandler);

                // When no clip comes back, AudioManager's current song is left unchanged.
                if (dh.isDone && dh.audioClip != null)
                {
                    AudioManager.Instance.song = DownloadHandlerAudioClip.GetContent(uwr);
                    AudioManager.Instance.PlaySong(true); //change the song shortly and play
                }
            }
        }
        else
        {
            Debug.Log("No song file here...");
        }
    }

    public List<string> GetSongs()
    {
        // Returns the live list, so callers see every later UpdateSongs refill.
        return songNames;
    }

    public List<FileInfo> GetSongFiles()
    {
        return songFiles;
    }

    /// <summary>
    /// Writes four entries at 1 to 4 seconds, all in zone 0, over the current song's beatmap, then
    /// reads them back into AudioManager.
    /// </summary>
    public void TestBeatmap()
    {
        List<(float time, int spawn, int enemy, int projectile)> test = new List<(float time, int spawn, int enemy, int projectile)>();
        test.Add((1f, 0, 0, 0)); //add some values and then store them and restore them to see which stuff works or not
        test.Add((2f, 0, 0, 0));
        test.Add((3f, 0, 0, 0));
        test.Add((4f, 0, 0, 0));

        SaveBeatmap(test);
        LoadBeatmap();
    }

    public bool MapExists(int i)
    {
        // Uses the same base-name rule as SaveBeatmap; i must be a valid index into songFiles.
        FileInfo songFile = songFiles[i];
        FileInfo mapInfo = new FileInfo(songFile.FullName.Substring(0, songFile.FullName.Length - 4) + ".beatmap");

        return mapInfo.Exists;
    }

    public void OpenPath()
    {
        Application.OpenURL("file://" + path);
    }
}
