/*
 * Update starts a coroutine every frame that waits waitTime seconds and then destroys the
 * GameObject, so the object disappears that long after its first frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyOriginal : MonoBehaviour
{
    public int waitTime;
    // Update is called once per frame
    void Update()
    {
        StartCoroutine(Destroy());
    }

    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(this.gameObject);
    }
}
