/*
 * Removes its own object as soon as its particle system stops playing, or when its renderer leaves
 * every camera's view.
 */
using UnityEngine;

namespace Obvivan.SuperPlaftormer2D
{
    public class DestroyFinishedParticles : MonoBehaviour
    {
        private ParticleSystem thisParticleSystem;

        void Start()
        {
            thisParticleSystem = GetComponent<ParticleSystem>();
        }
        void Update()
        {
            if (thisParticleSystem.isPlaying) return;
            Destroy(gameObject);
        }

        void OnBecameInvisible()
        {
            Destroy(gameObject);
        }
    }
}
