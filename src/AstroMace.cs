/*
 * Draws an elastic tether from this mace to the sentinel and damages any armour it touches. Awake
 * finds the camera and the sound player, Start builds the tether, and Update moves the tether's
 * two ends each frame. A trigger hit with an Armour shakes the camera, vibrates the controller,
 * deals one damage and plays a hit sound.
 */
using UnityEngine;

using DG.Tweening;
using HyperSentinel.Controller;

public class AstroMace : MonoBehaviour
{
    private GameCamera _gameCamera;

    private SoundFxPlayer _SoundPlayer;

    private LineRenderer _tether;

    public LineRenderer ElasticLinePrefab;

    void Awake()
    {
        var mainCamera = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.MainCamera);

        if (mainCamera != null)
        {
            _gameCamera = mainCamera.GetComponent<GameCamera>();
        }

        _SoundPlayer = AudioUtils.GetSoundFxPlayer();
    }

    // Use this for initialization
    void Start ()
    {
        BuildTether();
    }

    void BuildTether()
    {
        _tether = Instantiate(ElasticLinePrefab);
        _tether.transform.SetParent(transform);

        _tether.sortingLayerName = HSGlobals.GameGlobals.SortingLayers.PlayerShip;
        // Order -1 draws the tether under renderers with a higher order on the player ship layer.
        _tether.sortingOrder = -1;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (_tether == null)
        {
            return;
        }

        if (SentinelRender.instance == null)
        {
            return;
        }

        // Point 0 follows the mace and point 1 the sentinel, so the line stretches as either one
        // moves.
        _tether.SetPosition(0, transform.position);
        _tether.SetPosition(1, SentinelRender.instance.transform.position);  
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        var armourObject = col.gameObject.GetComponent<Armour>();

        if (armourObject != null)
        {
            ProcessArmourObject(armourObject);

            return;
        }
    }

    void ProcessArmourObject(Armour armourObject)
    {
        if (_gameCamera != null)
        {
            _gameCamera.Shake(10f);
        }

        ControllerHelper.Base().VibrateStart(VibrateIntensity.Gentle);

        armourObject.TakeDamage(1);

        _SoundPlayer.Play("PowerdroidHit1", 0);
    }
}
