using UnityEngine;

public class FireballTest : MonoBehaviour
{ 
    public Animator Mage;
    // Start is called before the first frame update
    void Start()
    {
        Mage = transform.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Space only triggers the attack animation on this object's Animator; nothing is spawned.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Mage.SetTrigger("Attack");
        }
    }



}
