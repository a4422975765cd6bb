/*
 * A projectile that flies a forward arc from where it spawns. It calls Hit on alienoids and
 * damages armour that it touches along the way. On landing it shakes the camera, vibrates the
 * controller and spawns a yellow expanding blast, then destroys itself. The flight starts from
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

using HyperSentinel.Controller;
using HyperSentinel;

public class PlasmaBolt : MonoBehaviour {

	#region Inspector Fields

	public PlasmaBlast PlasmaBlastPrefab;

	#endregion // Inspector Fields

	private GameCamera _gameCamera;
	private SoundFxPlayer _soundPlayer;

	/// <summary>
	/// XDistance is scaled by xWaypoints for each leg; YDistance is the height of the arc's peak
	/// above the start.
	/// </summary>
	public float XDistance = 150f;
	public float YDistance = 50f;

	public float FireDuration = 1f;

	public float BlastDuration = 0.75f;
	
	/// <summary>
	/// Fractions of XDistance per leg: the peak is 1× ahead, and landing is a further 0.25×. With
	/// 150 that puts the peak at +150 and landing at +187.5.
	/// </summary>
	private float[] xWaypoints = {
		1f,
		0.25f
	};
	
	private void Awake () {
		var goMainCamera = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.MainCamera);
		if(goMainCamera != null){
			_gameCamera = goMainCamera.GetComponent<GameCamera>();
		}
		
		_soundPlayer = AudioUtils.GetSoundFxPlayer ();
	}

	// Use this for initialization
	void Start () {
		Fire ();
	}

	private void OnTriggerEnter2D( Collider2D col )
	{
		// Alienoid is checked first, so an object with both components only gets Hit. The bolt
		// keeps flying after any contact.
		var alienoid = col.gameObject.GetComponent<Alienoid>();
		if(alienoid != null){
			ProcessAlienoidObject( alienoid );
			return;
		}

		var armourHandler = col.gameObject.GetComponent<Armour>();
		if(armourHandler != null){
			ProcessArmourObject( armourHandler, true );
			return;
		}
	}
	
	private void ProcessArmourObject( Armour armourObject, bool alwaysDestroyLazerNow = false ){
		// One point of damage for each trigger entry.
		armourObject.TakeDamage (1);
	}
	
	private void ProcessAlienoidObject( Alienoid alienoid ){
		alienoid.Hit ();
	}

	private void Fire () {
		List<Vector3> path = new List<Vector3>();

		var x = transform.position.x;
		var y = transform.position.y;
		var z = transform.position.z;

		// Add the arc peak
		x += XDistance * xWaypoints[0];
		y += YDistance;
		path.Add (new Vector3(x,y,z));

		// Add the landing point
		x += XDistance * xWaypoints[1];
		y = transform.position.y;
		path.Add (new Vector3(x,y,z));
	
		var sequence = DOTween.Sequence ();
		
		// A Catmull-Rom curve from the current position through the peak to the landing point, at
		// linear speed over FireDuration. Sidescroller2D with SetLookAt turns the bolt along the
		// path.
		sequence.Append(transform.DOPath(path.ToArray(), FireDuration, PathType.CatmullRom, PathMode.Sidescroller2D,10).SetEase (Ease.Linear)
			.SetLookAt(0.01f)
		);

		// Main sequence complete, create the plasma blast
		sequence.AppendCallback (() =>{
			// The blast is created at the landing position before the next callback destroys the
			// bolt.
			CreatePlasmaBlast();
		});
		
		// Clean Up
		sequence.AppendCallback (() =>{
			Destroy(gameObject);
		});

		_soundPlayer.Play ("PlasmaBolt", 0);

	}

	private void CreatePlasmaBlast()
	{
		if(PlasmaBlastPrefab == null){
			return;
	   }

		if(_gameCamera != null){
			_gameCamera.Shake (8);
		}
		ControllerHelper.Base().VibrateStart(VibrateIntensity.Gentle);

		// The blast is not parented to the bolt, so it outlives it. It is destroyed after
		// BlastDuration real-time seconds.
		var blast = Instantiate (PlasmaBlastPrefab.gameObject) as GameObject;
		blast.transform.position = transform.position;

		var blastAnimator = blast.GetComponent<ExplosionCircleBlastAnimator>();
		// The circle grows from 0 to 0.75 on both axes over BlastDuration.
		blastAnimator.CircleColour = ColourHelper.YellowColour;
		blastAnimator.ScaleXDuration = BlastDuration;
		blastAnimator.ScaleYDuration = BlastDuration;
		blastAnimator.ScaleXFrom = 0;
		blastAnimator.ScaleYFrom = 0;
		blastAnimator.ScaleXTo = 0.75f;
		blastAnimator.ScaleYTo = 0.75f;
		blastAnimator.Animate();

		DOVirtual.DelayedCall (BlastDuration, () =>{
			Destroy(blast.gameObject);
		}, true);

	}
}
