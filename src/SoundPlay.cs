using UnityEngine;

/// <summary>
/// Manages sound control for all objects.
/// After the game starts, UserPrefs.isSound
/// will decide if the sound
/// is enabled or disabled.
/// </summary>
public class SoundPlay : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        // Read once at Start; turning sound on later leaves this source muted.
        if (!UserPrefs.isSound)
        {

            GetComponent<AudioSource>().mute = true;
        }
    }

}
