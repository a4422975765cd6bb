/*
 * Handles the visuals and sounds of a saucer enemy, using the "Shell", "Alienoid" and "Shadow"
 * children found in Awake. Start sets the three spinning with looping tweens that share one
 * per-instance id, so RotateStop ends all of them at once, and switches the animator's "LightsOn"
 * flag on. Phase one hides the shell, shows the alienoid and darkens the shadow; phase two spawns
 * one ground explosion per listed type plus a particle effect.
 */
using System.Collections.Generic;
using DG.Tweening;
using HSGlobals;
using UnityEngine;

public class SauceroidAnimation : MonoBehaviour
{
    public Sprite AlienoidBody;
    public Sprite AlienoidShadow;    
    public GameObject ExplosionBeamPrefab;
    public List<GroundExplosion.ParticleAnimationType> ExplosionTypeList;
    public ExplosionEffect ExplosionParticlePrefab;

    private Animator _animator;        
    private GameObject _shell, _alienoid, _shadow;
    private SoundFxPlayer _soundPlayer;
    /// <summary>
    /// A fresh id per instance, so killing these tweens leaves the rotation of every other saucer
    /// running.
    /// </summary>
    private string _tweenKeyRotate = System.Guid.NewGuid().ToString();

    void Awake()
    {
        _animator = GetComponent<Animator>();

        foreach (Transform child in transform)
        {
            if (child.name == "Shell")
                _shell = child.gameObject;

            if (child.name == "Alienoid")
                _alienoid = child.gameObject;

            if (child.name == "Shadow")
                _shadow = child.gameObject;
        }

        _soundPlayer = AudioUtils.GetSoundFxPlayer();
    }

    void Start()
    {
        RotateClockwise();
        LightsStart();
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    public void LightsStart()
    {
        _animator.SetBool("LightsOn", true);
    }

    public void LightsStop()
    {
        _animator.SetBool("LightsOn", false);
    }

    public void RotateClockwise()
    {
        // Existing rotation tweens are killed first so the new ones don't stack on top of them.
        RotateStop();
        // Negative z degrees turn the sprite clockwise; each tween adds 360 degrees every 1.2 s.
        RotateObject(_shell, -360f, 1.2f);
        RotateObject(_alienoid, -360f, 1.2f);
        RotateObject(_shadow, -360f, 1.2f);        
    }
    
    public void RotateAntiClockwise()
    {
        RotateStop();
        RotateObject(_shell, 360f, 1.2f);
        RotateObject(_alienoid, 360f, 1.2f);
        RotateObject(_shadow, 360f, 1.2f);        
    }

    public void RotateStop()
    {
        DOTween.Kill(_tweenKeyRotate);
    }

    public void StopAll()
    {
        RotateStop();
        LightsStop();
    }

    #region Phase One
    public void AnimateExplosionShell()
    {
        LightsStop();
        // The shell is hidden and the alienoid shown; the shadow then takes the alienoid's shape
        // in black.
        _shell.SetActive(false);
        _alienoid.SetActive(true);        
        _soundPlayer.Play("ExplosionCrunch");
        SaucerShellExplosion.Create(transform);

        var shadowSprite = _shadow.GetComponent<SpriteRenderer>();
        shadowSprite.sprite = AlienoidShadow;
        shadowSprite.color = ColourHelper.RGBToUnity(ColourHelper.BlackColour);
    }
    #endregion

    public void AnimateCritical()
    {

    }

    #region Phase Two
    public void AnimateExplosionEnd()
    {              
        // One ground explosion is made per entry in ExplosionTypeList, all centred on the alienoid
        // at scale 1.5.
        foreach (var animType in ExplosionTypeList)
        {
            GroundExplosion.CreateExplosion(_alienoid, animType, 1.5f, "Explosion6");
        }

        var instance = Instantiate(ExplosionParticlePrefab);
        instance.transform.position = gameObject.transform.position;
        instance.SetScale(1.5f);
        instance.Animate();
    }
    #endregion

    private void RotateObject(GameObject theObject, float degrees, float duration)
    {        
        // LocalAxisAdd with infinite loops keeps adding the rotation from the current angle, and
        // SetId ties the tween to _tweenKeyRotate for RotateStop.
        theObject.transform.DORotate(new Vector3(0f, 0f, degrees), duration, RotateMode.LocalAxisAdd).
            SetEase(Ease.Linear).
            SetLoops(-1).
            SetId(_tweenKeyRotate);
    }
}
