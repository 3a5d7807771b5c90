using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        // a simple script to scale the size, speed and lifetime of a particle system

        public float multiplier = 1;


        // Use this for initialization
        private void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem system in systems)
            {                
                system.startSize *= multiplier;
                system.startSpeed *= multiplier;
                // Lifetime scales by the midpoint of multiplier and 1, so a multiplier of 3 gives
                // twice the lifetime, softer than the change to size and speed.
                system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
                // The system is cleared and restarted so the new start values apply from the first
                // particle.
                system.Clear();
                system.Play();
            }
        }
    }
}
