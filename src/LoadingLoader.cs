using System;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingLoader : MonoBehaviour {
	//---------------------------------------------------------------------
	//	Serializable Properties
	//---------------------------------------------------------------------

	public string _nextSceneName;
	public SpriteRenderer _dalrobex;
	public SpriteRenderer _jalleRa;
	public SpriteRenderer _fractures;
	public Text _error;

	/// <summary>
	/// The duration in seconds of each fade in the sequence.
	/// </summary>
	public float _logoTransitionSpeed;
	//---------------------------------------------------------------------
	//	Serializable Properties
	//---------------------------------------------------------------------
	
	
	//---------------------------------------------------------------------
	//	Private Fields
	//---------------------------------------------------------------------
	private Text				_copyright;
	private Sequence			_loaderSequence;
	//---------------------------------------------------------------------
	//	Private Fields
	//---------------------------------------------------------------------

	string ExtractBundleCode(string versionString)
	{
		// Collects every run of digits in the version string, but only the first three are used.
		var regex = new Regex (@"\d+", RegexOptions.IgnoreCase | RegexOptions.ECMAScript);
		var matches = regex.Matches (versionString);
		// A version with fewer than three numbers gives the text "error", which then ends up in
		// the expected file name.
		if (matches.Count < 3) {
			return "error";
		}
		int major, minor, patch;
		// TryParse leaves 0 in the out value if the digits overflow an int.
		int.TryParse (matches [0].Value, out major);
		int.TryParse (matches [1].Value, out minor);
		int.TryParse (matches [2].Value, out patch);

		// Packs the three numbers as major, then two digits of minor, then two of patch. Version
		// 2.5.14 gives 20000 + 500 + 14 = 20514.
		return (major * 10000 + minor * 100 + patch).ToString ();
	}

	bool CheckObbExists(string obbName)
	{
		// Looks only in the app's fixed OBB folder on shared storage. File.Exists reports any
		// file-system error as false.
		var path = "/sdcard/Android/obb/com.calradex.hypersentinelomega/" + obbName;
		return File.Exists (path);
	}

	//---------------------------------------------------------------------
	//	Methods
	//---------------------------------------------------------------------
	void Start () {
		//	For some reason the timescale sometimes doesn't reset.
		Time.timeScale = 1f;

		// Found objects replace the inspector-assigned renderers. If an object is missing, the
		// assigned value is kept and used by the sequence below.
		var obj = GameObject.Find( "dalrobex" );
		if( obj != null ) {
			_dalrobex = obj.GetComponent<SpriteRenderer>();
			_dalrobex.color = new Color( 1f, 1f, 1f, 0f );
		}
		obj = GameObject.Find( "jallera" );
		if( obj != null ) {
			_jalleRa = obj.GetComponent<SpriteRenderer>();
			_jalleRa.color = new Color( 1f, 1f, 1f, 0f );
		}
		obj = GameObject.Find( "fractures" );
		if( obj != null ) {
			_fractures = obj.GetComponent<SpriteRenderer>();
			_fractures.color = new Color( 1f, 1f, 1f, 0f );
		}
		obj = GameObject.Find( "SceneFader" );
		if( obj != null ) {
			_copyright = obj.GetComponentInChildren<Text>();
			_copyright.color = new Color( 1f, 1f, 1f, 0f );
		}

		obj = GameObject.Find( "FaderCanvas" );
		if( obj != null ) {
			// The expected file name follows the pattern main.<bundle code>.<package>.obb, for
			// example main.10203.com.calradex.hypersentinelomega.obb. The warning goes into the
			// first Text under FaderCanvas.
			var bundleCode = ExtractBundleCode (Application.version);
			var obbName = string.Format ("main.{0}.com.calradex.hypersentinelomega.obb", bundleCode);
			if (!CheckObbExists(obbName))
			{
				var errorText = obj.GetComponentInChildren<Text> ();
				errorText.text = string.Format ("OBB Missing:{0}", obbName);
			}
		}

		// Append places tweens after the sequence's current end, but Insert needs an explicit
		// start time. sequenceTime tracks where the next Insert should begin.
		_loaderSequence = DOTween.Sequence();
		var sequenceTime = 0f;

		_loaderSequence.Append( _dalrobex.DOFade( 1f, _logoTransitionSpeed ) );
		sequenceTime += _logoTransitionSpeed;

		_loaderSequence.AppendInterval( 4.5f );
		sequenceTime += 4.5f;

		_loaderSequence.Append( _dalrobex.DOFade( 0f, _logoTransitionSpeed ) );
		sequenceTime += _logoTransitionSpeed;

		// With a fade length s, these three fades start at 2s + 4.5 seconds, when the first logo
		// has finished fading out.
		_loaderSequence.Insert( sequenceTime, _jalleRa.DOFade( 1f, _logoTransitionSpeed ) );
		_loaderSequence.Insert( sequenceTime, _fractures.DOFade( 1f, _logoTransitionSpeed ) );
		_loaderSequence.Insert( sequenceTime, _copyright.DOFade( 1f, _logoTransitionSpeed ) );
		sequenceTime += _logoTransitionSpeed;

		_loaderSequence.AppendInterval( 1.25f );
		// The time advances by 2 while the appended interval is 1.25. The closing fades therefore
		// start 0.75 seconds after that interval ends, at 3s + 6.5.
		sequenceTime += 2f;

		_loaderSequence.Insert( sequenceTime, _jalleRa.DOFade( 0f, _logoTransitionSpeed ) );
		_loaderSequence.Insert( sequenceTime, _fractures.DOFade( 0f, _logoTransitionSpeed ) );

		// The scene loads only after every tween has finished, including the inserted fades that
		// end at 4s + 6.5. With s = 1, that is 10.5 seconds.
		_loaderSequence.OnComplete( delegate() { LoadNewScene(); } );
	}

	void LoadNewScene() {
		Debug.Log( "LoadNewScene" );
		// Loads the scene named in the inspector through AssetBundleUtil.
		AssetBundleUtil.LoadScene( _nextSceneName );
	}
}
