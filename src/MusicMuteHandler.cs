using UnityEngine;

/// <summary>
/// Mutes game music specific to player volume.
/// </summary>
public class MusicMuteHandler : MonoBehaviour
{
    private AudioSource _music;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        _music = GetComponent<AudioSource>();
    }

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
    {
        //prevents the global muting of music - since we don't want the pause menu musing playing when the player is not running.
        _music.ignoreListenerVolume = true;
    }
}
