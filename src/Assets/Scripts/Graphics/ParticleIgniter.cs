using UnityEngine;

// A glow made of particles: Ignite starts every particle system under it.
public class ParticleIgniter : MonoBehaviour
{
	public void Ignite()
	{
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
			particles.Play();
	}
}
