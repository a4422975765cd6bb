using UnityEngine;
using HSGlobals;

/// <summary>
/// Used for day/night light control.
/// </summary>
public class DayNightLight : MonoBehaviour
{
	/// <summary>
	/// The light intensity range minimum.
	/// </summary>
	public float IntensityMin = 0.25f;
	
	/// <summary>
	/// The light intensity range maximum.
	/// </summary>
	public float IntensityMax = 1.25f;
	
	/// <summary>
	/// The frequency of light intensity cycling..
	/// </summary>
	public float frequency = 0.01f;
	
	/// <summary>
	/// The light used in this cycle.
	/// </summary>
	private Light m_Light;
	
	/// <summary>
	/// The m_ allow cycle.
	/// </summary>
	private bool m_AllowCycle;
	
	/// <summary>
	/// The phase start.
	/// </summary>
	public float phase;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		var playerSettings = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber);
		if (playerSettings.DayNightCycle)
		{
			// Get the light.
			m_Light = GetComponent<Light>();
			// Only directional lights cycle; cycling is decided once at start, so changing the
			// setting later has no effect.
			if (m_Light != null && m_Light.type == LightType.Directional)
			{
				m_AllowCycle = true;
			}
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		if (m_AllowCycle)
		{
			// Calculate the current time.
			float t = (Time.time + phase) * frequency;
			
			// Get the top portion of the floating point value.
			t -= Mathf.Floor(t);

			// Intensity ranges from Min - Max to Min + Max (from -1.0 to 1.5 with the defaults).
			// Values below zero give no light, so the night half is dark.
			m_Light.intensity = (IntensityMax * Mathf.Sin(2.0f * Mathf.PI * t)) + IntensityMin;
		}
	}
}
