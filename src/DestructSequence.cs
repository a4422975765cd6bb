/*
 * Plays an end-of-level destruction cutscene. StartSequence hides the HUD, stops every tween,
 * disables world boundaries, explodes the enemy formation and hides the bosses. It then runs the
 * routine that matches the player's current level. Each routine puts the camera beyond one world
 * edge, fades the curtain in, and pans the camera across, in some levels also rotating it or
 * changing its orthographic size. Each routine also launches smoke trackers and staggers
 * explosions of level objects and platforms in x order. Each ends with a fade to white and, after
 * detonate plus fade seconds, a call to GameplayManager.DestructSequenceComplete.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HyperSentinel.Controller;
using HSGlobals;
using static HSGlobals.GameGlobals;
using UnityEngine;

public class DestructSequence : MonoBehaviour
{
    public SmokeTracker SmokeTrackerPrefab;

    private GameObject[] _platforms;
    private GameObject[] _levelObjects;
    private GameplayManager _gameplayManager;
    private GameCamera _gameCamera;
    private GameObject _hud = null;
    private CurtainRender _curtainRender;
    public delegate void SequenceCompleteHandler();
    /// <summary>
    /// Copied into every SmokeTracker created by AddSmokeTracker.
    /// </summary>
    public float SmokeTrackerScaleMultiplier = 20;

    void Awake()
    {
        var gameCameraObject = GameObject.FindGameObjectWithTag(GameObjectTags.MainCamera);
        if (gameCameraObject != null)
        {
            _gameCamera = gameCameraObject.GetComponent<GameCamera>();
        }

        var curtains = GameObject.FindGameObjectWithTag(GameObjectTags.Curtains);
        if (curtains != null)
        {
            _curtainRender = curtains.GetComponentInChildren<CurtainRender>();
        }

        // The HUD, platforms and level objects are looked up once here, so only objects with these
        // tags when Awake runs take part in the sequence.
        _hud = GameObject.FindGameObjectWithTag(GameObjectTags.HUD);
        _platforms = GameObject.FindGameObjectsWithTag(GameObjectTags.Platform);
        _levelObjects = GameObject.FindGameObjectsWithTag(GameObjectTags.LevelObject);
        var game = GameObject.FindGameObjectWithTag(GameObjectTags.Game);
        if (game != null)
        {
            _gameplayManager = game.GetComponent<GameplayManager>();
        }
    }
    
    // Use this for initialization
    void Start ()
    {
        if (GameGlobals.AutoDestructSequence)
        {
            // When AutoDestructSequence is set, the sequence starts on its own 3 s after Start.
            DOVirtual.DelayedCall(3.0f, () => StartSequence());
        }
    }
	
    // Update is called once per frame
    void Update () 
    {

    }

    public void StartSequence()
    {
        _hud.SetActive(false);
        // KillAll stops every running tween, including enemy move tweens. It must run before this
        // class creates the camera, zoom and curtain tweens, or it would kill them too.
        DOTween.KillAll();
        RemoveWorldBoundaries();
        KillSceneEnemies();
        KillSceneBosses();
        _gameCamera.Zoom(0, 100, 0);

		// Levels 1 to 12 each have a routine. Any other value falls to the default, which starts
		// no routine and so never schedules the completion call.
		var currentLevel = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentLevel;
        switch (currentLevel)
        {
            case 1:
                DestructSequenceLevel1();
                break;
            case 2:
                DestructSequenceLevel2();
                break;
            case 3:
                DestructSequenceLevel3();
                break;
            case 4:
                DestructSequenceLevel4();
                break;
            case 5:
                DestructSequenceLevel5();
                break;
            case 6:
                DestructSequenceLevel6();
                break;
            case 7:
                DestructSequenceLevel7();
                break;
            case 8:
                DestructSequenceLevel8();
                break;
            case 9:
                DestructSequenceLevel9();
                break;
            case 10:
                DestructSequenceLevel10();
                break;
            case 11:
                DestructSequenceLevel11();
                break;
            case 12:
                DestructSequenceLevel12();
                break;
            default:
                break;
        }
    }

    void DestructSequenceLevel1()
    {
        // The camera starts 100 units right of the bounds and pans left, matching the
        // right-to-left order passed to the smoke tracker and detonations.
        _gameCamera.MoveToXPosition(GameWorld.instance.maxBounds.x + 100);
        _curtainRender.FadeIn(0.5f);
        var detonateDuration = 4.0f;
        var fadeDuration = 2.0f;
        // With these values the pan lasts 4 * 1.75 = 7 s and starts after 0.75 s, so it ends at
        // 7.75 s, after the completion call at 4 + 2 = 6 s.
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.minBounds.x, shakeDuration).SetDelay(shakeDelay);
        _gameCamera.GetComponent<Camera>().DOOrthoSize(110, detonateDuration);  
        // The smoke tracker starts with the pan and runs for 7 + 1.5 = 8.5 s.
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, true, 0));

        // Explosions start 1 s in and are spread across the 4 s detonate duration, one step per
        // object.
        DetonateLevelObjects(detonateDuration, true);
        DetonatePlatforms(detonateDuration, true);


        // The white fade begins as the detonations end, at 4 s.
        StartCoroutine(FadeToWhite(detonateDuration));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel2()
    {
        // Mirror of level 1: the camera starts left of the bounds and pans right, while rolling to
        // 350 degrees over the pan.
        _gameCamera.MoveToXPosition(GameWorld.instance.minBounds.x - 100);
        _curtainRender.FadeIn(0.5f);
        var detonateDuration = 4.0f;
        var fadeDuration = 2.0f;
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.maxBounds.x, shakeDuration).SetDelay(shakeDelay);
        _gameCamera.transform.DOLocalRotate(new Vector3(0, 0, 350), shakeDuration).SetDelay(shakeDelay);
        _gameCamera.GetComponent<Camera>().DOOrthoSize(100, detonateDuration);
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, false, 0));

        DetonateLevelObjects(detonateDuration, false);
        DetonatePlatforms(detonateDuration, false);

        // The fade starts at 4 * 0.95 = 3.8 s, slightly before the last detonation slot.
        StartCoroutine(FadeToWhite(detonateDuration * 0.95f));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel3()
    {
        // Starts further out, 160 units left of the bounds, and zooms out to an orthographic size
        // of 120.
        _gameCamera.MoveToXPosition(GameWorld.instance.minBounds.x - 160);
        _curtainRender.FadeIn(0.5f);
        var detonateDuration = 4.0f;
        var fadeDuration = 2.0f;
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.maxBounds.x, shakeDuration).SetDelay(shakeDelay);
        _gameCamera.transform.DOLocalRotate(new Vector3(0, 0, 15), shakeDuration).SetDelay(shakeDelay);
        _gameCamera.GetComponent<Camera>().DOOrthoSize(120, detonateDuration);
        // Two trackers run in parallel, at y = 40 and y = -40.
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, false, 40));
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, false, -40));

        DetonateLevelObjects(detonateDuration, false);
        DetonatePlatforms(detonateDuration, false);

        StartCoroutine(FadeToWhite(detonateDuration * 0.95f));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel4()
    {
        _gameCamera.MoveToXPosition(GameWorld.instance.minBounds.x - 180);
        _curtainRender.FadeIn(0.5f);
        // A shorter 3.5 s detonation with a pan twice as long (7 s). The pan eases out cubically,
        // so most of the travel happens early.
        var detonateDuration = 3.5f;
        var fadeDuration = 2.0f;
        var shakeDuration = detonateDuration * 2.0f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.maxBounds.x, shakeDuration).SetEase(Ease.OutCubic).SetDelay(shakeDelay);
        // This tracker runs for 7 - 0.5 = 6.5 s, so it finishes before the pan does.
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration - 0.5f, false, 0));

        DetonateLevelObjects(detonateDuration, false);
        DetonatePlatforms(detonateDuration, false);

        StartCoroutine(FadeToWhite(detonateDuration));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel5()
    {
        _gameCamera.MoveToXPosition(GameWorld.instance.minBounds.x - 100);
        _curtainRender.FadeIn(0.5f);
        var detonateDuration = 4.0f;
        var fadeDuration = 2.0f;
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.maxBounds.x, shakeDuration).SetDelay(shakeDelay);
        _gameCamera.transform.DOLocalRotate(new Vector3(0, 0, 85), shakeDuration).SetEase(Ease.Linear).SetDelay(shakeDelay);
        // The zoom-out to size 300 and the 85-degree roll both run linearly, over the same 7 s and
        // with the same delay as the pan.
        _gameCamera.GetComponent<Camera>().DOOrthoSize(300, shakeDuration).SetEase(Ease.Linear).SetDelay(shakeDelay);
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, false, 0));

        DetonateLevelObjects(detonateDuration, false);
        DetonatePlatforms(detonateDuration, false);   

        StartCoroutine(FadeToWhite(detonateDuration * 0.95f));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel6()
    {
        _gameCamera.MoveToXPosition(GameWorld.instance.minBounds.x - 100);
        _curtainRender.FadeIn(0.5f);
        // With these values the pan takes 8.75 s and the completion call comes at 5 + 1.5 = 6.5 s.
        var detonateDuration = 5.0f;
        var fadeDuration = 1.5f;
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.maxBounds.x, shakeDuration).SetDelay(shakeDelay);
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, false, 0));
        
        DetonateLevelObjects(detonateDuration, false);
        DetonatePlatforms(detonateDuration, false);

        StartCoroutine(FadeToWhite(detonateDuration * 0.95f));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel7()
    {
        _gameCamera.MoveToXPosition(GameWorld.instance.maxBounds.x + 100);
        _curtainRender.FadeIn(0.5f);
        var detonateDuration = 4.0f;
        var fadeDuration = 2.0f;
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.minBounds.x, shakeDuration).SetDelay(shakeDelay);
        // Adds 360 degrees over 2 s, looped 4 times, which gives four full turns over 8 s starting
        // at 0.75 s. A blendable tween is used here, and it can combine with other rotation tweens
        // on the same transform.
        _gameCamera.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 360), detonateDuration * 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetDelay(shakeDelay).SetLoops(4);
        // Unlike the pan, this zoom-out lasts only the 4 s detonate duration, after the same 0.75
        // s delay.
        _gameCamera.GetComponent<Camera>().DOOrthoSize(300, detonateDuration).SetEase(Ease.Linear).SetDelay(shakeDelay);
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, false, 0));

        DetonateLevelObjects(detonateDuration, true);
        DetonatePlatforms(detonateDuration, true);

        StartCoroutine(FadeToWhite(detonateDuration * 0.95f));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel8()
    {
        _gameCamera.MoveToXPosition(GameWorld.instance.maxBounds.x + 100);
        _curtainRender.FadeIn(0.5f);
        var detonateDuration = 4.0f;
        var fadeDuration = 2.0f;
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.minBounds.x, shakeDuration).SetDelay(shakeDelay);
        // Its duration, 4 * 1.75 = 7 s, is the same as shakeDuration.
        _gameCamera.transform.DOLocalRotate(new Vector3(0, 0, -15), detonateDuration * 1.75f).SetDelay(shakeDelay);
        _gameCamera.GetComponent<Camera>().DOOrthoSize(80, detonateDuration);
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, false, 0));
        
        DetonateLevelObjects(detonateDuration, true);
        DetonatePlatforms(detonateDuration, true);

        StartCoroutine(FadeToWhite(detonateDuration * 0.95f));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel9()
    {
        _gameCamera.MoveToXPosition(GameWorld.instance.maxBounds.x + 100);
        _curtainRender.FadeIn(0.5f);
        var detonateDuration = 4.0f;
        var fadeDuration = 2.0f;
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.minBounds.x, shakeDuration).SetDelay(shakeDelay);
        _gameCamera.transform.DOLocalRotate(new Vector3(0, 0, -15), shakeDuration).SetDelay(shakeDelay);
        _gameCamera.GetComponent<Camera>().DOOrthoSize(120, detonateDuration);
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, true, 0));
        
        DetonateLevelObjects(detonateDuration, true);
        DetonatePlatforms(detonateDuration, true);

        StartCoroutine(FadeToWhite(detonateDuration * 0.95f));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel10()
    {
        _gameCamera.MoveToXPosition(GameWorld.instance.maxBounds.x + 100);
        _curtainRender.FadeIn(0.5f);
        var detonateDuration = 4.0f;
        var fadeDuration = 2.0f;
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.minBounds.x, shakeDuration).SetDelay(shakeDelay);
        _gameCamera.transform.DOLocalRotate(new Vector3(0, 0, 320), shakeDuration).SetDelay(shakeDelay);
        _gameCamera.GetComponent<Camera>().DOOrthoSize(100, detonateDuration);
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, true, 0));
        
        DetonateLevelObjects(detonateDuration, true);
        // Platforms get 3 s instead of 4 s, so their explosions are spaced more tightly and finish
        // before the level objects'.
        DetonatePlatforms(detonateDuration * 0.75f, true);
      
        StartCoroutine(FadeToWhite(detonateDuration * 0.95f));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel11()
    {
        _gameCamera.MoveToXPosition(GameWorld.instance.minBounds.x - 100);
        _curtainRender.FadeIn(0.5f);
        // The shortest routine: detonations over 3 s and completion at 3 + 1.5 = 4.5 s.
        var detonateDuration = 3.0f;
        var fadeDuration = 1.5f;
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.maxBounds.x, shakeDuration).SetDelay(shakeDelay);
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, false, 40));
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, false, -40));
        
        DetonateLevelObjects(detonateDuration, false);
        DetonatePlatforms(detonateDuration, false);

        StartCoroutine(FadeToWhite(detonateDuration * 0.95f));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    void DestructSequenceLevel12()
    {
        _gameCamera.MoveToXPosition(GameWorld.instance.maxBounds.x + 100);
        _curtainRender.FadeIn(0.5f);
        // The longest detonation, 5 s, with the completion call at 7 s.
        var detonateDuration = 5.0f;
        var fadeDuration = 2.0f;
        var shakeDuration = detonateDuration * 1.75f;
        var shakeDelay = 0.75f;

        _gameCamera.transform.DOMoveX(GameWorld.instance.minBounds.x, shakeDuration).SetDelay(shakeDelay);
        _gameCamera.transform.DOLocalRotate(new Vector3(0, 0, 15), shakeDuration).SetDelay(shakeDelay);
        _gameCamera.GetComponent<Camera>().DOOrthoSize(80, detonateDuration);
        StartCoroutine(AddSmokeTracker(shakeDelay, shakeDuration + 1.5f, true, 0));
        
        DetonateLevelObjects(detonateDuration, true);
        DetonatePlatforms(detonateDuration, true);

        StartCoroutine(FadeToWhite(detonateDuration * 0.95f));
        StartCoroutine(DestructSequenceComplete(detonateDuration + fadeDuration));
    }

    private void RemoveWorldBoundaries()
    {
        // FindObjectsOfType returns only active Boundary components, and each one's whole
        // GameObject is deactivated.
        var boundaries = FindObjectsOfType<Boundary>();
        foreach (var boundary in boundaries)
        {
            boundary.gameObject.SetActive(false);
        }
    }

    private void KillSceneEnemies()
    {
        // There may be no attack director in the scene. In that case there is no formation to
        // explode.
        if (AttackDirector.instance == null)
        {
            return;
        }

        AttackDirector.instance.ExplodeFormation();
    }

    void KillSceneBosses()
    {
        if (_gameplayManager.BossObjects == null)
        {
            return;
        }

        foreach (var boss in _gameplayManager.BossObjects)
        {
            if (boss != null)
            {     
                // A boss with a parent is hidden by deactivating the parent, which hides the whole
                // hierarchy. A boss with no parent is deactivated directly.
                if (boss.transform.parent != null)
                {             
                    boss.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    boss.gameObject.SetActive(false);
                }
            }
        }
    }

    void DetonateLevelObjects(float duration, bool rightToLeft)
    {
        // Works on a copy, so sorting does not change the order of the cached array.
        var objects = new List<GameObject>(_levelObjects);
        
        // With no objects there is nothing to schedule, and returning here also avoids dividing by
        // a count of zero below.
        if (objects.Count == 0)
        {
            return;
        }

        if (rightToLeft)
        {
            // Sorting by descending x detonates from the right edge leftwards. The other branch
            // sorts by ascending x.
            objects.Sort(delegate(GameObject a, GameObject b) { return b.transform.position.x.CompareTo(a.transform.position.x); });
        }
        else
        {
            objects.Sort(delegate(GameObject a, GameObject b) { return a.transform.position.x.CompareTo(b.transform.position.x); });
        }

        // For example, 8 objects over 4 s give an interval of 0.5 s and delays of 1.0, 1.5, up to
        // 4.5 s. The last delay is always 1 + duration - interval.
        var interval = duration / objects.Count;
        var delay = 1.0f;

        foreach (var platform in objects)
        {
            var particleAnimType = GroundExplosion.ParticleAnimationType.Explosion;
            // The int overload returns 0 to 4, so every case is reachable and each particle type
            // is picked with equal chance.
            switch (Random.Range(0, 5))
            {
                case 0:
                    particleAnimType = GroundExplosion.ParticleAnimationType.Explosion;
                    break;
                case 1:
                    particleAnimType = GroundExplosion.ParticleAnimationType.Fire;
                    break;
                case 2:
                    particleAnimType = GroundExplosion.ParticleAnimationType.SingleRed;
                    break;
                case 3:
                    particleAnimType = GroundExplosion.ParticleAnimationType.Smoke3;
                    break;
                case 4:
                    particleAnimType = GroundExplosion.ParticleAnimationType.HunterHit;
                    break;
            }

            // About one explosion in four is given the Explosion5 sound name. The rest pass
            // string.Empty.
            var sfx5 = Random.Range(0, 4) == 0 ? "Explosion5" : string.Empty;
            StartCoroutine(GroundExplosion.CreateExplosion(platform, particleAnimType, 2.0f, delay, sfx5));

            delay += interval;
        }
    }

    private void DetonatePlatforms(float duration, bool rightToLeft)
    {
        var platforms = new List<GameObject>(_platforms);
        
        if (platforms.Count == 0)
        {
            return;
        }

        if (rightToLeft)
        {
            platforms.Sort(delegate(GameObject a, GameObject b) { return b.transform.position.x.CompareTo(a.transform.position.x); });
        }
        else
        {
            platforms.Sort(delegate(GameObject a, GameObject b) { return a.transform.position.x.CompareTo(b.transform.position.x); });
        }

        // Spacing works as in DetonateLevelObjects: the first platform goes at 1 s and each later
        // one follows by duration / count.
        var interval = (duration) / platforms.Count;
        var delay = 1.0f;
        foreach (var platGo in platforms)
        {
            var platform = platGo.GetComponent<Platform>();
            var explodable = platGo.GetComponent<Explodable>();
            // Platforms that have both Platform and Explodable components run their own Explode
            // after the delay. Any other tagged object gets a plain ground explosion with the
            // Explosion4 sound instead.
            if (platform != null && explodable != null)
            {
                StartCoroutine(ExplodePlatform(platform, delay));
            }
            else
            {
                var particleAnimType = GroundExplosion.ParticleAnimationType.Explosion;

                StartCoroutine(GroundExplosion.CreateExplosion(platGo, particleAnimType, 2.0f, delay, "Explosion4"));
            }

            delay += interval;
        }
    }  
 
    IEnumerator AddSmokeTracker(float delay, float duration, bool rightToLeft, float yPos)
    {
        yield return new WaitForSeconds(delay);

        // Without a prefab assigned, the coroutine logs the current level and ends without
        // creating a tracker.
        if (SmokeTrackerPrefab == null)
        {
			var level = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentLevel;
            Debug.Log(string.Format("SmokeTracker prefab has not been added to level {0} destruct sequence object", level));
            yield break;
        }

        var smokeTracker = Instantiate(SmokeTrackerPrefab);

        var startXPos = 0f;
        var endXPos = 0f;
        if (rightToLeft)
        {
            // The tracker starts 150 units inside the starting edge and travels to the opposite
            // bound, at a fixed height of yPos.
            startXPos = GameWorld.instance.maxBounds.x - 150;
            endXPos = GameWorld.instance.minBounds.x;
        }
        else
        {
            startXPos = GameWorld.instance.minBounds.x + 150;
            endXPos = GameWorld.instance.maxBounds.x;
        }

        smokeTracker.transform.position = new Vector3(startXPos, yPos, 0);
        smokeTracker.MoveToPosition = new Vector3(endXPos, yPos, 0);
        smokeTracker.MoveDuration = duration;
        smokeTracker.ScaleMultiplier = SmokeTrackerScaleMultiplier;
        // Start is called only after position, target, duration and scale have been assigned.
        smokeTracker.Start();
    }

    IEnumerator ExplodePlatform(Platform platform, float delay)
    {
        yield return new WaitForSeconds(delay);

		// Random.Range(0, 3) gives 0, 1 or 2, which is cast to a VibrateIntensity for the
		// controller rumble that accompanies each platform explosion.
		int rv = Random.Range(0, 3);
		ControllerHelper.Base().VibrateStart((VibrateIntensity)rv);
        platform.Explode();
    }

    IEnumerator FadeToWhite(float delay)
    {
        yield return new WaitForSeconds(delay);

        // The curtain fades to white, with 1.5 and 1 passed as FadeOut's first two arguments.
        _curtainRender.FadeOut(1.5f, 1, ColourHelper.WhiteColour);
    }

    IEnumerator DestructSequenceComplete(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Runs detonate plus fade seconds after the routine began. This is the only place this
        // class reports the end of the sequence to the gameplay manager.
        _gameplayManager.DestructSequenceComplete();
    }

}
