/*
 * Moves a projectile toward the player and scores the player's reflection of it. Start picks a
 * speed from the distance to the player, and Update moves the shot straight (type 0) or spreads it
 * and then spirals it in (type 1). Trigger callbacks either call Reflect, when the player's
 * reflect type and zone match, or damage the player. doOnce stays true until the shot is reflected
 * or lands, and it gates every scoring and damage path.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField] private AudioClip _clipHitSound;

    /// <summary>
    /// Set in Start from the distance to the player; Reflect negates it so the same forward motion
    /// carries the shot back.
    /// </summary>
    private float speed = 1f;
    private float damage = 1f;
    private float timeToLive = 5f;
    private float timer = 0;
    public int zone;
    public int type;
    public int direction_type1 = 0;
    public Color hitableColor;
    private Renderer sphereProjectileRenderer;

    private bool doOnce = true;
    /// <summary>
    /// A reflection is perfect when timer is strictly between 0.95 and 1.05 seconds; any other time
    /// counts as a good hit.
    /// </summary>
    private float perfectTiming = 1f;
    private float timingInterval = 0.05f;
    private float rotateSpeed = 180;

    private Vector3 startPos;

    public GameObject hitGood;
    public GameObject hitPerfect;
    public GameObject hitBad;

    public static bool goodHit;
    public static bool perfectHit;

    public GameObject PS;
    public GameObject PSreflect;
    public ParticleSystem fireballRed;
    public ParticleSystem fireballBlue;

    public bool fadeAway;
    
    // Start is called before the first frame update
    void Start()
    {
        // Speed scales with distance, so flight time is fixed. A type 0 shot at 0.8 times the
        // distance reaches the player in 1.25 s; from 10 units away it moves at 8 units/s.
        if (type == 0)
        {
            // decides the speed of the beam
            speed = (transform.position - Player.Instance.gameObject.transform.position).magnitude * 0.8f;
        }
        else if (type == 1)
        {
            speed = (transform.position - Player.Instance.gameObject.transform.position).magnitude * 1.15f;
            // The type 1 spiral axis runs through this x,y.
            startPos = transform.position;
        }
        
        sphereProjectileRenderer = gameObject.GetComponent<Renderer>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (type == 0)
        {
            transform.position += speed * Time.deltaTime * transform.forward;
        }
        else if (type == 1)
        {
            
            // For the first 0.2 s a type 1 shot moves at double speed in the direction picked by
            // direction_type1 (1 up, 2 right, 3 down, 4 left). With 0 or any other value it stays
            // still.
            if (timer < 0.2)
            {
                switch (direction_type1)
                {
                    case 1:
                        transform.position += transform.up * speed * 2 * Time.deltaTime;
                        break;
                    case 2:
                        transform.position += transform.right * speed * 2 * Time.deltaTime;
                        break;
                    case 3:
                        transform.position -= transform.up * speed * 2 * Time.deltaTime;
                        break;
                    case 4:
                        transform.position -= transform.right * speed * 2 * Time.deltaTime;
                        break;
                }
            }
            else
            {
                if (doOnce)
                {
                    transform.LookAt(Player.Instance.specialTarget.position);
                }
                else
                {
                    // After a reflection it aims just short of the target in z, and the negated
                    // speed moves it away from that point.
                    transform.LookAt(Player.Instance.specialTarget.position + new Vector3(0, 0, -1));
                }
                transform.position += speed * Time.deltaTime * transform.forward;
                Vector3 point = new Vector3(startPos.x, startPos.y, transform.position.z);
                // Orbits the line through startPos parallel to z at 180 degrees per second, which
                // produces the spiral.
                transform.RotateAround(point, Vector3.forward, Time.deltaTime * rotateSpeed);

            }

            // An unreflected type 1 shot damages the player and is destroyed once timer passes 1.1
            // s, just after the perfect window closes.
            if (doOnce && timer > perfectTiming + timingInterval + 0.05)
            {
                Player.Instance.Hit(damage);
                Destroy(gameObject);
            }
        }
        
        // end time
        timer += Time.deltaTime;
        if (timer >= 1f)
        {
        }

        if (timer > timeToLive)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Entering the player zone only logs; damage is applied in OnTriggerStay.
        if (other.gameObject.CompareTag("PlayerHit") && doOnce)
        {
            Debug.Log("Player hit1 at time " + Time.time);
            return;
        }
        // Only shots older than 1 s damage an Enemy, and the shot is destroyed when it does.
        if (other.gameObject.CompareTag("Enemy") && timer > 1f)
        {
            other.gameObject.GetComponent<Enemy>().Hit(1);
            Destroy(gameObject);
            return;
        }

        if (other.gameObject.CompareTag("ReflectionWall"))
        {
            sphereProjectileRenderer.material.SetColor("_Color", hitableColor);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("ReflectionWall") && doOnce)
        {
            // Reflection needs the player's current reflectType to equal this shot's type and the
            // shot's zone to be active. This is checked on every stay callback while the shot is
            // inside the wall.
            if (Player.Instance.reflectType == type && Player.Instance.zoneActive[zone])
            {
                Reflect();
            }
        }
                    
        else if (other.gameObject.CompareTag("PlayerHit") && doOnce) 
        {
            // Cleared before Destroy, so further trigger callbacks before the object is removed do
            // nothing.
            doOnce = false;
            Debug.Log("Player hit2 at time " + Time.time);
            Player.Instance.Hit(damage);
            Instantiate(hitBad, Spawner.Instance.indicatorPoints[zone].transform.position, hitBad.transform.rotation);
            Destroy(gameObject);

        }
    }

    public void Reflect()
    {
        Debug.Log("reflect hit at time " + Time.time);

        doOnce = false;
        
        speed *= -1.0f;

        Player.Instance.penaltyTimer = 0;
        Player.Instance.hit = true;

        // fadeAway shots only stop the red particles; other shots switch to the reflect particle
        // object and stop the blue ones.
        if (fadeAway)
        {
            fireballRed.Stop();
        }
        else
        {
            PS.SetActive(false);
            PSreflect.SetActive(true);
            fireballBlue.Stop();
        }
        
            


        // A timer of 1.02 is perfect (100 points and a combo increase); 0.9 or 1.06 is a good hit
        // (10 points, no combo call).
        if ((perfectTiming - timingInterval < timer && timer < perfectTiming + timingInterval))
        {
            Debug.Log("perfect hit!");
            
            Instantiate(hitPerfect, Spawner.Instance.indicatorPoints[zone].transform.position, hitPerfect.transform.rotation);
            Player.Instance.ScoreIncrease(100);
            Player.Instance.ComboIncrease(true);
            AudioManager.Instance.PlaySoundeffectsHit(_clipHitSound);

            // Type 1 shots from Enemy.Shoot carry a direction of 1 to 4, so they add score but not
            // to these counters.
            if (type == 0 || (type == 1 && direction_type1 == 0))
            {
                Player.Instance.PerfectHits++;
            }
        }
        else
        {
            Debug.Log("okay hit...");
            Instantiate(hitGood, Spawner.Instance.indicatorPoints[zone].transform.position, hitGood.transform.rotation);
            Player.Instance.ScoreIncrease(10);
            AudioManager.Instance.PlaySoundeffectsHit(_clipHitSound);

            if (type == 0 || (type == 1 && direction_type1 == 0))
            {
                Player.Instance.GoodHits++;
            }
        }

        

    }
}
