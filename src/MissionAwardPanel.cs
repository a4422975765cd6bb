/*
 * Shows mission progress and plays award stamps on mission panel elements. In single-mission use,
 * a template element found in the children shows the current level. AwardMission stamps the
 * completed mode's pip, and AwardModes stamps the Surge and Boss pips as unlocked after an Arcade
 * win. In sector use, BuildSector hides the template and builds one element per level, and
 * AwardSector stamps Arcade pips on the first three. Each stamp is a coroutine: a tinted sprite
 * fades and scales over its pip, a sound plays, and after a short pause the camera shakes and the
 * controller vibrates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using HSGlobals;



public class MissionAwardPanel : MonoBehaviour {

    public Texture2D ModeCompletedSprite;
    public Texture2D ModeUnlockedSprite;

    public GameObject MissionElementPrefab;

    /// <summary>
    /// BuildSector fills this list, and AwardSector reads its first three entries.
    /// </summary>
    private List<MissionPanelElement> _sectorPanelElement = new List<MissionPanelElement>();

    private MissionPanelElement _missionPanelElement;
    private GameObject _arcadeModeObject;
    private GameObject _surgeModeObject;
    private GameObject _bossModeObject;

    private SoundFxPlayer _soundPlayer;
    private Shake _shake;

    public float LevelScale = 1.0f;
    public Color LevelSelectedColour = ColourHelper.WhiteColour;
    public Color LevelUnlockedColour = ColourHelper.GreenColour;
    public Color LevelLockedColour = ColourHelper.GrayColour;

    void Awake() {
        _soundPlayer = AudioUtils.GetSoundFxPlayer();

        _missionPanelElement = transform.GetComponentInChildren<MissionPanelElement>();
        // These lookups expect the template to have ArcadeMode, SurgeMode and BossMode children.
        _arcadeModeObject = _missionPanelElement.transform.Find("ArcadeMode").gameObject;
        _surgeModeObject = _missionPanelElement.transform.Find("SurgeMode").gameObject;
        _bossModeObject = _missionPanelElement.transform.Find("BossMode").gameObject;

        Camera sceneCamera = CameraHelper.GetSceneCamera();
        if (sceneCamera != null) {
            _shake = sceneCamera.GetComponent<Shake>();
        }

    }

    void Start() {
        // Start fills the template from the player's current level once Awake has cached it.
        _missionPanelElement.LevelNumber = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentLevel;
        _missionPanelElement.UpdateLevelObject();
        _missionPanelElement.UpdateModePips(true,false);
        _missionPanelElement.UpdateMedalStars();
    }


    /// <summary>
    /// The game mode saved in the player settings picks the pip to stamp. Horde maps to the
    /// SurgeMode pip. Any other mode stamps nothing.
    /// </summary>
    public void AwardMission() {
        GameGlobals.GameMode gameMode = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).GameMode;

        switch (gameMode) {
            case GameGlobals.GameMode.Arcade:
                StartCoroutine(AnimateAchievement(_missionPanelElement, _arcadeModeObject, ModeCompletedSprite, ColourHelper.GreenColour));
            break;
            case GameGlobals.GameMode.Horde:
                StartCoroutine(AnimateAchievement(_missionPanelElement, _surgeModeObject, ModeCompletedSprite, ColourHelper.GreenColour));
            break;
            case GameGlobals.GameMode.BossRun:
                StartCoroutine(AnimateAchievement(_missionPanelElement, _bossModeObject, ModeCompletedSprite, ColourHelper.GreenColour));
            break;
        }
    }


    /// <summary>
    /// Only an Arcade result unlocks stamps. The Boss stamp follows 1 second after the Surge stamp,
    /// and the delayed call ignores time scale.
    /// </summary>
    public void AwardModes() {
        GameGlobals.GameMode gameMode = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).GameMode;
        
        if (gameMode == GameGlobals.GameMode.Arcade) {
            StartCoroutine(AnimateAchievement(_missionPanelElement, _surgeModeObject, ModeUnlockedSprite, ColourHelper.WhiteColour));
            DOVirtual.DelayedCall(1.0f, () => {
                StartCoroutine(AnimateAchievement(_missionPanelElement, _bossModeObject, ModeUnlockedSprite, ColourHelper.WhiteColour));
            }, true);
        }
    }

    /// <summary>
    /// Call this before AwardSector, which needs the list it builds.
    /// </summary>
    public void BuildSector(int fromLevel, int toLevel) {

        _missionPanelElement.gameObject.SetActive(false);
        CreateSectorElements(fromLevel,toLevel);
    }

    private void CreateSectorElements(int fromLevel, int toLevel) {

        float offset = 0.0f;
        // fromLevel is 1-based and inclusive, like toLevel. For example, 4..6 gives indices 3, 4
        // and 5, which become levels 4, 5 and 6 at y = 0, -9 and -18. If toLevel is less than
        // fromLevel, no elements are made.
        for (int index = fromLevel - 1; index < toLevel; index++) {
            GameObject element = (GameObject)Instantiate(MissionElementPrefab);
            element.transform.parent = transform;
            element.transform.localScale = new Vector3(1, 1, 1);
            element.transform.localPosition = new Vector3(0, offset, 0);
            BuildPanelElement(element, index);
            offset -= 9.0f;
        }
    }

    private void BuildPanelElement(GameObject element, int elementIndex) {
        if (element == null) {
            return;
        }

        MissionPanelElement missionElement = element.GetComponent<MissionPanelElement>();
        missionElement.LevelNumber = elementIndex + 1;
        missionElement.LevelScale = LevelScale;
        missionElement.LevelColour = LevelUnlockedColour;
        missionElement.UpdateModePips(true,true);

        _sectorPanelElement.Add(missionElement);
    }

    /// <summary>
    /// Needs at least one element. Up to three Arcade stamps play at 0, 1 and 2 seconds, and the
    /// delayed calls ignore time scale.
    /// </summary>
    public void AwardSector() {

        GameObject arcadeModeObject = _sectorPanelElement[0].transform.Find("ArcadeMode").gameObject;
        StartCoroutine(AnimateAchievement(_sectorPanelElement[0], arcadeModeObject, ModeUnlockedSprite, ColourHelper.WhiteColour));

        if (_sectorPanelElement.Count > 1) {
            GameObject arcadeModeObject2 = _sectorPanelElement[1].transform.Find("ArcadeMode").gameObject;
            DOVirtual.DelayedCall(1.0f, () => {

                StartCoroutine(AnimateAchievement(_sectorPanelElement[1], arcadeModeObject2, ModeUnlockedSprite, ColourHelper.WhiteColour));

            }, true);
        }

        if (_sectorPanelElement.Count > 2) {
            GameObject arcadeModeObject3 = _sectorPanelElement[2].transform.Find("ArcadeMode").gameObject;
            DOVirtual.DelayedCall(2.0f, () => {

                StartCoroutine(AnimateAchievement(_sectorPanelElement[2], arcadeModeObject3, ModeUnlockedSprite, ColourHelper.WhiteColour));

            }, true);
        }
    }

    /// <summary>
    /// The stamp is parented to the element but placed at the pip's world position. The
    /// fade-and-scale takes 0.5s. WaitForSeconds runs on scaled time, so the shake and vibration
    /// come 0.35s into that animation.
    /// </summary>
    private IEnumerator AnimateAchievement(MissionPanelElement panelElement, GameObject mode, Texture2D achievementTexture, Color achievementColour) {


        GameObject spriteObject = SpriteHelper.CreateGameObjectFromTexture("modeAchievement", achievementTexture, true);
        spriteObject.GetComponent<SpriteRenderer>().sortingLayerName = GameGlobals.SortingLayers.HUDElement;

        spriteObject.GetComponent<SpriteRenderer>().sortingOrder = 10;
        
        spriteObject.GetComponent<SpriteRenderer>().color = achievementColour;
        spriteObject.transform.parent = panelElement.transform;
        spriteObject.transform.position = mode.transform.position;
        spriteObject.GetComponent<SpriteRenderer>().sortingOrder = 10;


        SpriteHelper.AnimateFadeAndScale(spriteObject.GetComponent<SpriteRenderer>(), 0.5f, true);

        _soundPlayer.Play("LevelCompleted",0.0f);

        yield return new WaitForSeconds(0.35f);

        if (_shake != null) {
            _shake.AnimateShake(0.35f, 5.0f, 25);
        }

        HyperSentinel.Controller.ControllerHelper.Base().VibrateStart(HyperSentinel.Controller.VibrateIntensity.Moderate);

    }



}
