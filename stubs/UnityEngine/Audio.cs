// Stand-in for UnityEngine's AudioSource and AudioClip (the engine cannot be had here, nor a sound device): playing writes "sound: NAME" to the log.
namespace UnityEngine;

public class AudioClip : Object
{
    public AudioClip(string name) { this.name = name; }
}

public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip) { Debug.Log("sound: " + clip.name); }
}
