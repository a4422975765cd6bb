using DG.Tweening;
using UnityEngine;

public class SceneLight : MonoBehaviour
{	
	private Light m_Light;

	public float DayIntensity = 1.2f;
	public float NightIntensity = 0.1f;

	public float WhiteOutIntensity = 5.0f;

	private void Awake()
	{
		m_Light = this.GetComponent<Light>();
	}

	// Use this for initialization
	void Start ()
	{
		this.SetDayLight();
	}

	public void SetDayLight()
	{
		if (m_Light == null)
		{
			return;
		}
		
		m_Light.intensity = DayIntensity;
	}

	public void SetNightLight(float fadeDuration)
	{
		// When lighting is not allowed, night is never applied and the light keeps day intensity.
		if (!RetroImageEffects.lightingAllowed)
		{
			return;
		}
		
		if (m_Light == null)
		{
			return;
		}
		
		// Animate intensity to night level.
		m_Light.DOIntensity(NightIntensity, fadeDuration);
	}

	public void AnimateWhiteOut()
	{
		if (m_Light == null)
		{
			return;
		}
		
		// Store current intensity.
		float currentIntensity = m_Light.intensity;
		
		// Create an animation sequence.
		Sequence seq = DOTween.Sequence();

		// Animate the flash and revert back.
		seq.Append(m_Light.DOIntensity(WhiteOutIntensity, 0.1f));
		seq.AppendInterval(0.5f);
		// Returns to the intensity captured before the flash, so calling this during a night fade
		// can restore a mid-fade value.
		seq.Append(m_Light.DOIntensity(currentIntensity, 1.0f));
	}
}
