using UnityEngine;

/// <summary>
/// This class represents a visual indication that shrinks towards the center after a certain time period.
/// </summary>
public class RingIndicator : MonoBehaviour
{
    public float scaleFactor = 1f; // The current scale of the indicator
    public float duration = 1f; // The duration in seconds before the indicator is destroyed

    private float _currentScale = 1f;

    private const float targetScale = 0.4f;

    private const float initialScale = 1f;

    private float elapsedTime = 0f;

    /// <summary>
    /// This method is called when the script is first executed.
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// This method is called once per frame to update the indicator.
    /// </summary>
    void Update()
    {
        //Check if already lasts the specified time length, if so destroy
        elapsedTime += Time.deltaTime;
        // Lerp clamps t to [0, 1]. With duration 1, at 0.5 s the scale is 0.7, and it stays at 0.4
        // once elapsedTime passes duration.
        float newScale = Mathf.Lerp(initialScale, targetScale, elapsedTime / duration);

        
        transform.localScale = new Vector3(newScale, newScale, newScale);

        // The check is strictly greater, so the ring can show at targetScale for one frame before
        // it is destroyed.
        if(elapsedTime > duration)
        {
            Destroy(gameObject);
        }

    }
}
