using UnityEngine;

/// <summary>
/// Utility class to provide helper methods with audio components.
/// </summary>
public static class AudioUtils
{
    /// <summary>
    /// Returns the sound fx player.
    /// </summary>
    /// <returns>The sound fx player.</returns>
    public static SoundFxPlayer GetSoundFxPlayer()
    {
        // Throws if no object carries the "SoundManager" tag, because GetComponent is called on
        // the null result.
        return GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundFxPlayer>();
    }

    /// <summary>
    /// Returns the music player.
    /// </summary>
    /// <returns>The music player.</returns>
    public static MusicPlayer GetMusicPlayer()
    {
        return GameObject.FindGameObjectWithTag("SoundManager").GetComponent<MusicPlayer>();
    }

    /// <summary>
    /// Searches in the children for an audiosource and returns it if specific name is found.
    /// </summary>
    /// <returns>The audio source.</returns>
    public static AudioSource GetAudioSource(Transform transform, string name)
    {
        // The search covers all descendants, not just direct children. A found child without an
        // AudioSource returns null without logging.
        Transform child = SceneUtils.FindChildByNameRecursive(transform, name);
        if (child)
        {
            return child.GetComponent<AudioSource>();
        }

        Debug.Log(string.Format("Child Of {1} Could Not Be Found:{0}", name, transform.name));
        return null;
    }

    /// <summary>
    /// True only means the named child exists. It need not carry an AudioSource.
    /// </summary>
    public static bool AudioSourceExists(Transform transform, string name)
    {
        Transform child = SceneUtils.FindChildByNameRecursive(transform, name);

        return child != null;
    }

    /// <summary>
    /// Returns the audio listener, if any.
    /// </summary>
    /// <returns>The audio listener.</returns>
    public static AudioListener FindAudioListener()
    {
        return Object.FindObjectOfType<AudioListener>();
    }
}
