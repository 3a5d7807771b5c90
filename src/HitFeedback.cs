using UnityEngine;

/// <summary>
/// Short-lived hit marker that removes itself after lifetime seconds.
/// </summary>
public class HitFeedback : MonoBehaviour
{

    private float lifetime = 0.5f;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Destroy(this.gameObject, lifetime);
    }
}
