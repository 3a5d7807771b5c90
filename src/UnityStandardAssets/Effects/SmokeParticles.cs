/*
 * Plays one randomly chosen clip from extinguishSounds on the object's AudioSource when it starts.
 */
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class SmokeParticles : MonoBehaviour
    {
        public AudioClip[] extinguishSounds;

        // Use this for initialization
        private void Start()
        {
            var audioSource = GetComponent<AudioSource>();
            // The integer overload of Random.Range excludes its upper bound, so the index stays
            // within the array.
            audioSource.clip = extinguishSounds[Random.Range(0, extinguishSounds.Length)];
            audioSource.Play();
        }
    }
}
