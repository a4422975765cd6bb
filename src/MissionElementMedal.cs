/*
 * Shows one medal icon by switching between a complete sprite and an incomplete sprite. The icon
 * can be set directly, set from the saved result for LevelNumber and MedalIndex, or changed
 * through an award animation. Every public method first checks CheckValidState and does nothing
 * when the check fails.
 */
using UnityEngine;
using DG.Tweening;
using HSGlobals;

public class MissionElementMedal : MonoBehaviour {

    public Sprite CompleteMedal;
    public Sprite IncompleteMedal;



    public GameObject MedalAnimator;
    public int MedalIndex = 1;

    public int LevelNumber = 1;

    private SoundFxPlayer _soundPlayer;

    private SpriteRenderer _renderer;
    private Shake _shake;

    private GameObject _medalAnim;


    void Awake() {


        _renderer = GetComponent<SpriteRenderer>();

        Camera sceneCamera = CameraHelper.GetSceneCamera();
        if (sceneCamera != null) {
            _shake = sceneCamera.GetComponent<Shake>();
        }

        _soundPlayer = AudioUtils.GetSoundFxPlayer();
    }

    /// <summary>
    /// Shows the incomplete sprite first. After 0.25 seconds it spawns MedalAnimator at the world
    /// origin and switches to the complete sprite, then plays the sound, shake and vibration. The
    /// delay ignores time scale.
    /// </summary>
    public void AnimateForMedalAward() {

        if (CheckValidState() == false) {
            return;
        }

        _renderer.sprite = IncompleteMedal;

        DOVirtual.DelayedCall(0.25f, () => {

            _medalAnim = (GameObject)Instantiate(MedalAnimator);
            _medalAnim.transform.position = new Vector3(0,0,0);

            SetMedalStateComplete();

            _soundPlayer.Play("MedalWon");

            if (_shake != null) {
                _shake.AnimateShake(0.25f, 5.0f, 35);
            }

            HyperSentinel.Controller.ControllerHelper.Base().VibrateStart(HyperSentinel.Controller.VibrateIntensity.Gentle);

        }, true);
    }

    public void SetMedalStateIncomplete() {

        if (CheckValidState() == false) {
            return;
        }

        _renderer.sprite = IncompleteMedal;
       
    }

    public void SetMedalStateComplete() {

        if (CheckValidState() == false) {
            return;
        }

        _renderer.sprite = CompleteMedal;
    }

    public void SetMedalState() {

        if (CheckValidState() == false) {
            return;
        }

        // The sprite follows the saved medal result for this level and medal index.
        if (PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).IsMedalAchieved(LevelNumber,MedalIndex) == true) {
            _renderer.sprite = CompleteMedal;
        }
        else {
            _renderer.sprite = IncompleteMedal;
        }
    }

    /// <summary>
    /// Needs both sprites and a renderer. MedalIndex 0 is treated as no medal.
    /// </summary>
    private bool CheckValidState() {
        if (_renderer == null) {
            return false;
        }
        if (IncompleteMedal == null) {
            return false;
        }
        if (CompleteMedal == null) {
            return false;
        }
        if (MedalIndex == 0) {
            return false;
        }

        return true;
    }

}
