/*
 * Switches the camera image effects to match the player's graphics mode setting. Start finds the
 * HUD and starfield cameras by tag and takes the CRT effect from the HUD camera. It gives that
 * effect the starfield camera and this camera as its other cameras, and finds the Spectrum and C64
 * effects on this object. Update reads the setting every frame. The CRT effect is on in CRT,
 * Spectrum and C64 modes, while the Spectrum and C64 effects each follow their own mode.
 */
using UnityEngine;
using HSGlobals;

public class RetroImageEffects : MonoBehaviour {
	
	CRTEffect _crtEffect;
	SpectrumImageEffect _spectrumEffect;
    C64ImageEffect _c64effect;

	/// <summary>
	/// Each of these properties looks up the player's settings every time it is read.
	/// </summary>
	static bool spectrumModeOn {
		get{
			HyperSentinel.PlayerSettings p = PlayerSettingManager.Instance.Player (GameGlobals.PlayerNumber);
			return p.GraphicsMode == GameGlobals.GraphicsMode.Spectrum;
		}
	}

    static bool c64ModeOn
    {
        get
        {
            HyperSentinel.PlayerSettings p = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber);
            return p.GraphicsMode == GameGlobals.GraphicsMode.C64;
        }
    }

    public bool crtEffectOn{
		get{
			HyperSentinel.PlayerSettings p = PlayerSettingManager.Instance.Player (GameGlobals.PlayerNumber);
			return p.GraphicsMode == GameGlobals.GraphicsMode.CRT;
		}
	}

	/// <summary>
	/// False in Spectrum and C64 modes and true in every other mode.
	/// </summary>
	public static bool lightingAllowed {
		get{
			return !spectrumModeOn && !c64ModeOn;
		}
	}

	void Awake(){
	}

    void Start()
    {
		GameObject hudGO = GameObject.FindGameObjectWithTag ("HUD");
        GameObject starfieldGO = GameObject.FindGameObjectWithTag("StarfieldCamera");

        Camera hudCamera = null;
        Camera starfieldCamera = null;
        Camera mainCamera = GetComponent<Camera>();

        // retrieve spectrum image effect component
		_spectrumEffect = GetComponent<SpectrumImageEffect>();
        _c64effect = GetComponent<C64ImageEffect>();

        if (hudGO)
		{
			hudCamera = hudGO.GetComponent<Camera>();
		}

		if (starfieldGO)
		{
            starfieldCamera = starfieldGO.GetComponent<Camera>();
        }

        // The CRT effect is set up only when both cameras exist; otherwise _crtEffect stays null
        // and Update skips it.
        if (hudCamera != null && starfieldCamera != null) {
            // retrieve crt component and set up vars
            _crtEffect = hudCamera.GetComponent<CRTEffect>();
            _crtEffect.otherCameras = new Camera[] { starfieldCamera, mainCamera };
        }
    }

    void Update() {
		bool effectOn = crtEffectOn;

		if (spectrumModeOn || c64ModeOn) {
			effectOn = true;
		}

		// Unity's bool conversion treats missing or destroyed components as false.
		if (_crtEffect) {
            _crtEffect.enabled = effectOn;
        }

		if (_spectrumEffect) {
			_spectrumEffect.enabled = spectrumModeOn;
		}

        if (_c64effect)
        {
            _c64effect.enabled = c64ModeOn;
        }
    }
}
