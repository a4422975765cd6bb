using HSGlobals;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Music player.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    private AudioSource m_CurrentMusic;

	/// <summary>
	/// Gets a value indicating whether this instance is playing music.
	/// </summary>
	/// <value><c>true</c> if this instance is playing music; otherwise, <c>false</c>.</value>
	public bool IsMusicPlaying
    {
        get
        {
            var retVal = false;
            if (m_CurrentMusic != null)
            {
                retVal = (m_CurrentMusic.enabled && m_CurrentMusic.isPlaying);
            }

            return retVal;
        }
    }

	/// <summary>
	/// Play the specified music.
	/// </summary>
	/// <param name="musicName">The music name.</param>
	/// <param name="volume">The volume level.</param>
	public void Play(string musicName, float volume = 1f)
    {
        // With music volume None nothing plays, and the music already playing keeps running.
        if (PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).MusicVolume == GameGlobals.VolumeLevel.Off_0)
        {
            return;
        }

        // Only the currently playing track is stopped. A paused or disabled one is left as is.
        this.Stop();
        var playerMusic = AudioUtils.GetAudioSource(base.transform, musicName);
        if (playerMusic != null)
        {
            m_CurrentMusic = playerMusic;
            playerMusic.volume = (volume * VolumeLevelForPlayer);
            playerMusic.Play();
        }
    }

	/// <summary>
	/// Stops the currently playing music.
	/// </summary>
	public void Stop()
    {
        if (IsMusicPlaying == true)
        {
            m_CurrentMusic.Stop();
            m_CurrentMusic = null;
        }
    }

	/// <summary>
	/// Players the volume changed.
	/// </summary>
    public void PlayerChangedVolume()
    {
        if (IsMusicPlaying == true)
        {
            // Resets to full relative volume, dropping any volume set by Play or a fade.
            m_CurrentMusic.volume = (1 * VolumeLevelForPlayer);
        }
    }

	/// <summary>
	/// Fades to the specified volume.
	/// </summary>
	/// <param name="fadeTo">Fade to.</param>
	/// <param name="duration">Duration.</param>
	public void FadeToVolume(float fadeTo, float duration)
    {
        if (IsMusicPlaying == true)
        {
            // A zero duration cancels any running fade first so it cannot overwrite the new value.
            if (duration == 0f)
            {
                if (DOTween.IsTweening("FadeToVolume"))
                {
                    DOTween.Kill("FadeToVolume");
                }
                m_CurrentMusic.volume = (fadeTo * VolumeLevelForPlayer);
            }
            else
            {
                m_CurrentMusic.DOFade(fadeTo * VolumeLevelForPlayer, duration).SetId("FadeToVolume");
            }
        }
    }

	/// <summary>
	/// Gets the volume level for the current player.
	/// </summary>
	/// <value>The volume level for player.</value>
	public float VolumeLevelForPlayer
    {
        get
        {
            // The setting level is read as a value out of 10, for example level 5 gives 0.5. Lerp
            // clamps the result to 0..1.
            var volume = (float)PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).MusicVolume / 10f;
            var retVal = Mathf.Lerp(0, 1, volume);

            return retVal;
        }
    }
}
