/*
 * An enemy that fires Projectile copies at the Player singleton and takes damage. Init is expected
 * to run first to give it a zone index and hit points. Shoot then tags each spawned projectile
 * with that zone and a type, and Hit subtracts damage until the object is destroyed. Bosses ignore
 * damage.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Zone index copied into every projectile's zone field; Projectile uses it to index
    /// Player.zoneActive and Spawner.indicatorPoints.
    /// </summary>
    private int myPos;
    private int health;
    public Animator Special;

    [SerializeField] private GameObject[] shots = null;

    public bool boss = false;

    private float timer = 0;
    // Start is called before the first frame update
    void Start()
    {
        gameObject.transform.LookAt(Player.Instance.target.position);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init(int pos, int hp)
    {
        myPos = pos;
        health = hp;
    }

    /// <summary>
    /// Type 0 fires one shot at Player.target. Any other type plays the Attack trigger and fires
    /// four copies of shots[0] at Player.specialTarget, with direction_type1 set to 1 to 4 so
    /// Projectile spreads them up, right, down and left before they converge.
    /// </summary>
    public void Shoot(int type)
    {
        if (type == 0)
        {
            GameObject s = Instantiate(shots[type], transform.position, Quaternion.identity);
        
            s.transform.LookAt(Player.Instance.target.position);
            s.GetComponent<Projectile>().zone = myPos;
            s.GetComponent<Projectile>().type = type;
        }
        else
        {
            Special.SetTrigger("Attack");
            GameObject s = Instantiate(shots[0], transform.position, Quaternion.identity);
            GameObject s1 = Instantiate(shots[0], transform.position, Quaternion.identity);
            GameObject s2 = Instantiate(shots[0], transform.position, Quaternion.identity);
            GameObject s3 = Instantiate(shots[0], transform.position, Quaternion.identity);
            
            s.transform.LookAt(Player.Instance.specialTarget.position);
            s.GetComponent<Projectile>().type = type;
            s.GetComponent<Projectile>().zone = myPos;
            s.GetComponent<Projectile>().direction_type1 = 1;
            
            s1.transform.LookAt(Player.Instance.specialTarget.position);
            s1.GetComponent<Projectile>().type = type;
            s1.GetComponent<Projectile>().zone = myPos;
            s1.GetComponent<Projectile>().direction_type1 = 2;
            
            s2.transform.LookAt(Player.Instance.specialTarget.position);
            s2.GetComponent<Projectile>().type = type;
            s2.GetComponent<Projectile>().zone = myPos;
            s2.GetComponent<Projectile>().direction_type1 = 3;
            
            s3.transform.LookAt(Player.Instance.specialTarget.position);
            s3.GetComponent<Projectile>().type = type;
            s3.GetComponent<Projectile>().zone = myPos;
            s3.GetComponent<Projectile>().direction_type1 = 4;
        }

        // Counted once per call, so a four-projectile burst adds only one shot.
        Player.Instance.TotalShots++;
    }

    public void Hit(int damage)
    {
        if (boss)
        {
            return;
        }

        health -= damage;
        // Zero or negative health destroys the enemy; for example, Init with hp 3 dies on the
        // third Hit(1).
        if (health <= 0)
        {
            Destroy(gameObject);
        }

    }
}
