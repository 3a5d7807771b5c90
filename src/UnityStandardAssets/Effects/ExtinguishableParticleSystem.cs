/*
 * Stops new particles from every particle system on this object and its children when Extinguish
 * is called; particles already emitted live out their lifetime.
 */
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ExtinguishableParticleSystem : MonoBehaviour
    {
        public float multiplier = 1;

        private ParticleSystem[] m_Systems;


        // Use this for initialization
        private void Start ()
        {
             // Extinguish reads this array, so it depends on Start having run first.
             m_Systems = GetComponentsInChildren<ParticleSystem>();
        }


        public void Extinguish()
        {
            for (int i = 0; i < m_Systems.Length; i++)
            {
                var emission = m_Systems[i].emission;
                emission.enabled = false;
            }
        }
    }
}
