using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's singleton that throws the beatmap's shots. Each entry (song time, position 0-6 with 3
/// the middle, enemy type, projectile type) is thrown one second, the fireball's perfect time,
/// before its song time, so the fireball is in the reflection wall at that time.
/// </summary>
public class Spawner : MonoBehaviour
{
    public static Spawner Instance;
    public static KeyCode closePopUpKey = KeyCode.M; //the key the level's pop-ups name

    public GameObject[] spawnPoints; //seven, index = beatmap position
    public GameObject[] indicatorPoints; //seven, index = beatmap position
    public GameObject[] enemyPrefabs; //index = enemy type: 0 normal, 1 boss
    public GameObject ringIndicator;
    public List<(float time, int spawn, int enemy, int projectile)> beatmap = new List<(float time, int spawn, int enemy, int projectile)>();

    private Enemy[] enemies = new Enemy[7]; //the enemy living at each position
    private float perfectTiming = 1f;
    private int enemyHealth = 1;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (MySceneManager.Instance.isCustomLevel() && FileManager.Instance.MapExists(ButtonSongSelection.currentIndex))
        {
            FileManager.Instance.LoadBeatmap();
        }
        else
        {
            AudioManager.ownBeatmap = false; //the shots come from the beats found in the song
        }

        if (AudioManager.ownBeatmap)
        {
            beatmap.AddRange(AudioManager.Instance.beatMap);
        }
    }

    // Update is called once per frame
    void Update()
    {
        AudioSource source = AudioManager.Instance.audioSource;
        if (!source.isPlaying)
        {
            return;
        }

        foreach (var entry in beatmap.FindAll(e => e.time - perfectTiming <= source.time)) //due entries
        {
            Throw(entry);
            beatmap.Remove(entry);
        }
    }

    private void Throw((float time, int spawn, int enemy, int projectile) entry)
    {
        if (enemies[entry.spawn] == null) //no enemy lives at this position
        {
            GameObject e = Instantiate(enemyPrefabs[entry.enemy], spawnPoints[entry.spawn].transform.position, Quaternion.identity);
            enemies[entry.spawn] = e.GetComponent<Enemy>();
            enemies[entry.spawn].Init(entry.spawn, enemyHealth);
        }
        enemies[entry.spawn].Shoot(entry.projectile);
        Instantiate(ringIndicator, indicatorPoints[entry.spawn].transform.position, ringIndicator.transform.rotation);
    }

    public void AddToBeatmap(float time, int spawn, int enemy, int projectile)
    {
        beatmap.Add((time, spawn, enemy, projectile));
    }
}
