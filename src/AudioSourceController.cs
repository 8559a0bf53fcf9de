using UnityEngine;
using System.Collections;

/// <summary>
/// Removes a one-shot sound object after its clip finishes. The object needs an AudioSource with a
/// clip assigned.
/// </summary>
public class AudioSourceController : MonoBehaviour {

    IEnumerator Start()
    {

        // Wait untill the sound has played before removing it.
        yield return new WaitForSeconds(audio.clip.length);

        // Destroy the gameObject that this is attatched to, namely the prefab with the audio source.
        Destroy(this.gameObject);
    }
}

// This simply controlls a typical on-shot sound.
// Include this script with the one-shot prefab.
