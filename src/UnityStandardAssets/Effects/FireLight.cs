using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace UnityStandardAssets.Effects
{
    public class FireLight : MonoBehaviour
    {
        private float m_Rnd;
        private Light m_Light;
        private bool m_Burning = true;


        // Use this for initialization
        private void Start()
        {
            // get a random "seed" for the perlin noise effect.
            // makes it so that the light flickers differently for
            // each instance.
            m_Rnd = Random.value*100;
            m_Light = GetComponent<Light>();
        }


        // Update is called once per frame
        private void Update()
        {
            // Intensity is 2 times Perlin noise, so it stays within about 0 to 2. The random
            // offset keeps each light's flicker different.
            if (m_Burning)
            {
                // make the light flicker by using perlin noise.
                m_Light.intensity = 2*Mathf.PerlinNoise(m_Rnd + Time.time, m_Rnd + 1 + Time.time*1);

                // and move it a bit too
                float x = Mathf.PerlinNoise(m_Rnd + 0 + Time.time*2, m_Rnd + 1 + Time.time*2) - 0.5f;
                float y = Mathf.PerlinNoise(m_Rnd + 2 + Time.time*2, m_Rnd + 3 + Time.time*2) - 0.5f;
                float z = Mathf.PerlinNoise(m_Rnd + 4 + Time.time*2, m_Rnd + 5 + Time.time*2) - 0.5f;

                // Each axis offset is noise minus 0.5, about ±0.5, so the light wanders around one
                // unit above its parent.
                transform.localPosition = Vector3.up + new Vector3(x, y, z)*1;
            }
        }


        /// <summary>
        /// Clearing m_Burning stops Update from moving the light. This must not run before Start
        /// has set m_Light.
        /// </summary>
        public void Extinguish()
        {
            m_Burning = false;

            m_Light.enabled = false;
        }
    }
}
