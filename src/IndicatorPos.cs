using UnityEngine;

public class IndicatorPos : MonoBehaviour
{
    public GameObject player;
    public GameObject spawnPoint;

    // Start is called before the first frame update
    void Start()
    {
        float u = 0;
        Vector3 dir = player.transform.position - spawnPoint.transform.position;
        dir = dir.normalized;
        // u is the distance along dir from the spawn point to the plane z = -16.8. It divides by
        // zero if spawn and player share z.
        u = (-16.8f - spawnPoint.transform.position.z) / dir.z;
        gameObject.transform.position = new Vector3(spawnPoint.transform.position.x + u * dir.x,
            spawnPoint.transform.position.y + u * dir.y, -16.8f);

        // Faces the player's target after being placed.
        gameObject.transform.LookAt(Player.Instance.target.position);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
