/*
 * Pushes the rigidbodies near the object with an impulse explosion force, one frame after it
 * starts. The radius and strength are scaled by the ParticleSystemMultiplier on the same object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace UnityStandardAssets.Effects
{
    public class ExplosionPhysicsForce : MonoBehaviour
    {
        public float explosionForce = 4.0f;

        // Use this for initialization
        IEnumerator Start()
        {
            // wait one frame because some explosions instantiate debris which should then
            // be pushed by physics force
            yield return null;

            float multiplier = GetComponent<ParticleSystemMultiplier>().multiplier;
            // With a multiplier of 2, for example, the radius is 20 units, the force is
            // explosionForce*2 (8 by default) and the upward modifier is 2.
            float r = 10 * multiplier;
            var cols = Physics.OverlapSphere(transform.position, r);
            var rigidbodies = new List<Rigidbody>();
            foreach (var col in cols)
            {
                // Several colliders can share one rigidbody; the list keeps each body once so it
                // is pushed only once.
                if (col.attachedRigidbody != null && !rigidbodies.Contains(col.attachedRigidbody))
                {
                    rigidbodies.Add(col.attachedRigidbody);
                }
            }
            foreach (var rb in rigidbodies)
            {
                rb.AddExplosionForce(explosionForce*multiplier, transform.position, r, 1.0f*multiplier,
                                     ForceMode.Impulse);
            }
        }
    }
}
