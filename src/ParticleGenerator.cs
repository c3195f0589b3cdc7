using UnityEngine;

public class ParticleGenerator : MonoBehaviour
{
    public void StartParticles()
    {
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
        {
            particles.Play();
        }
    }
}
