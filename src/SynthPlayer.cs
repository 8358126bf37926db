using UnityEngine;

/// <summary>
/// Plays the game's sounds, one clip per SynthIds value.
/// </summary>
public class SynthPlayer : MonoBehaviour
{
    [SerializeField] AudioSource source;
    [SerializeField] AudioClip[] clips;

    public void Play(SynthIds id)
    {
        source.PlayOneShot(clips[(int)id]);
    }
}
