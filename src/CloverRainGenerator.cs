using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// The clover rain; the clovers caught by the player's rain collider go to the minigame reward.
/// </summary>
public class CloverRainGenerator : MonoBehaviour
{
    [SerializeField] ParticleSystem particles;

    [Inject] private Player player;

    List<ParticleSystem.Particle> caught = new List<ParticleSystem.Particle>();

    public ParticleSystem Particles { get { return particles; } }

    public void Pause(bool pause)
    {
        if (pause)
            particles.Pause();
        else
            particles.Play();
    }

    void OnParticleTrigger()
    {
        int count = particles.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, caught);
        if (count > 0)
            player.CloversInMinigame.Value += count;
    }
}
