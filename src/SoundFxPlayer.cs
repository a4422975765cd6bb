/*
 * Plays named audio sources found under this object, and at Start sets the global listener volume
 * from the current player's sound setting.
 */
using UnityEngine;

public class SoundFxPlayer : MonoBehaviour
{
    public void Start()
    {
        if (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).SoundVolume == HSGlobals.GameGlobals.VolumeLevel.Off_0)
        {
            AudioListener.volume = 0.0f;
        }
        else
        {
            // VolumeLevelForPlayer scales the setting to 0..1, so a setting of 5 gives a volume of
            // 0.5.
            AudioListener.volume = 1.0f * VolumeLevelForPlayer;
        }
    }
    
    public void Play(string soundFxName, bool ignoreIfAlreadyPlaying, float afterDelay = 0)
    {
        AudioSource source = AudioUtils.GetAudioSource(transform, soundFxName);
        if (source != null)
        {
            // A source that is already playing is restarted only when ignoreIfAlreadyPlaying is
            // true; otherwise the call leaves it alone.
            if (!source.isPlaying || (source.isPlaying && ignoreIfAlreadyPlaying))
            {
                if (afterDelay == 0)
                {
                    source.Play();
                }
                else
                {
                    source.PlayDelayed(afterDelay);
                }
            }
        }
    }

    public void Play(string soundFxName, float afterDelay = 0)
    {
        Play(soundFxName, true, afterDelay);
    }

    public float VolumeLevelForPlayer
    {
        get
        {
            var p = (float)PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).SoundVolume;
            // Dividing by 10 maps a setting of 7 to 0.7, and Mathf.Lerp clamps, so any setting
            // above 10 still yields 1.
            float l = (p / 10f);
            float level = Mathf.Lerp(0f, 1.0f, l);
            return level;
        }
    }
}
