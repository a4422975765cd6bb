/*
 * Runs the game-over presentation. Run plays the speech and darkens the scene with the curtain. It
 * then picks a presentation by mode: surge mode with the mixer on, surge mode's survival-time
 * result (which saves settings), or otherwise the alien prefab. After MenuSlideDelay real-time
 * seconds it selects the game-over menu. Start collects every MenuSelector in the scene and parks
 * them beyond the left edge, so SelectMenu can bring the matching one into view. Result text is
 * built as Charset sprites parented to this object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using HyperSentinel;
using static HSGlobals.GameGlobals;
using HyperSentinel.Controller;
using HyperSentinel.Localization;

public class GameOverHandler : MonoBehaviour {

	private HUDCurtainHandler _curtain;
	private SoundFxPlayer _soundFxPlayer;
	private Bounds _sceneBounds;
	private GameplayManager _gameplayManager;
	private Shake _shake;

	public GameObject _GameOverAlienPrefab;
	public MixerResultGauge _MixerResultGaugePrefab;
	public float MenuSlideDelay = 1f;

	/// <summary>
	/// Extra offset past half the screen width, used when parking the menus off screen.
	/// </summary>
	private const float Menu_OffSceen_X = -1000;
	private List<MenuSelector> _menus = new List<MenuSelector>();

	/// <summary>
	/// Surge mode here is the Horde game mode in the player's settings.
	/// </summary>
	private bool IsSurgeMode {
		get{
			return PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).GameMode == HSGlobals.GameGlobals.GameMode.Horde;
		}
	}

	private bool IsBossRunMode {
		get{
			return PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).GameMode == HSGlobals.GameGlobals.GameMode.BossRun;
		}
	}

	/// <summary>
	/// Every menu of the given type is selected; menus of other types are left where they are.
	/// </summary>
	public void SelectMenu(HSGlobals.GameGlobals.MenuType newMenu){
		foreach(var menu in _menus){
			if(menu.MenuType == newMenu){
				menu.SelectToView(true);
			}
		}
	}

	public void Run(){

		_soundFxPlayer.Play ("SpeechGameOver");

		FadeScene ();

		// Surge mode branches on the mixer; every other mode shows the alien.
		if(IsSurgeMode == true && _gameplayManager.IsMixerOn == true){
			AnimateMixerGameOver ();
		} else if(IsSurgeMode == true && _gameplayManager.IsMixerOn == false){
			AnimateSurvivalModeCompletionTime ();
		} else {
			AnimateAlien ();
		}

		// The true argument ignores the time scale, so the menu appears on schedule even when game
		// time is slowed.
		DOVirtual.DelayedCall (MenuSlideDelay, ()=>{
			SelectMenu(MenuType.GameOver);
		}, true);
	}

	private void Awake(){

		// Optional; FadeScene does nothing if no curtain child exists.
		_curtain = gameObject.GetComponentInChildren<HUDCurtainHandler>();
		_soundFxPlayer = AudioUtils.GetSoundFxPlayer ();
		
		var goGame = GameObject.FindGameObjectWithTag (GameObjectTags.Game);
		if(goGame != null){
			_gameplayManager = goGame.GetComponent<GameplayManager>();
		}

		var cam = CameraHelper.GetSceneCamera();
		if(cam != null){
			_shake = cam.GetComponent<Shake>();
		}
	}

	// Use this for initialization
	void Start(){
		_sceneBounds = CameraHelper.SceneCameraBounds;
		BuildOptionMenus();
	}

	private void FadeScene(){

		if(_curtain == null)
			return;
		
		_curtain.ShowCurtain (220, 0.3f);
	}

	private void AnimateSurvivalModeCompletionTime(){
		 
		if(_gameplayManager == null){
			Debug.Log("GameOverHandler.cs - _gameplayManager is null");
			return;
		}

		var playerSettings = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);
		// Read before the settings are refreshed and saved; it is shown truncated to whole
		// seconds.
		float yourTime = playerSettings.CurrentTimer;

		// Read before RefreshBestTime so the old and new stored bests can be compared.
		var currentBestTime = playerSettings.GetBestSurvivalTime (playerSettings.GameMode, playerSettings.CurrentLevel, playerSettings.SkillLevel);

		// The level counts as completed only when the time strictly exceeds the goal.
		if(playerSettings.CurrentTimer > _gameplayManager.SurvivalModeTimeGoal()){
			playerSettings.SetCurrentLevelCompleted();
		}

		playerSettings.RefreshBestTime();	
		PlayerSettingManager.Instance.Save(HSGlobals.GameGlobals.PlayerNumber);

		var newBestTime = playerSettings.GetBestSurvivalTime (playerSettings.GameMode, playerSettings.CurrentLevel, playerSettings.SkillLevel);
		// A time counts as a new best only if the refresh raised the stored best; an equal time
		// does not.
		bool isBestTime = newBestTime > currentBestTime;

		StartCoroutine(AnimateCompleteTimeText ((int)yourTime, isBestTime));
	}

	private void AnimateMixerGameOver(){

		if(_gameplayManager.IsMixerOn == false)
			return;
	}

	private void StopMixerSurvival(){
	}

	/// <summary>
	/// Shows two winner lines, waits 1.5 s, then replaces them with a score label and a signed
	/// score. The first wait uses real time; the second uses scaled time.
	/// </summary>
	private IEnumerator AnimateWinnerText(float afterDelay, string winner1Text, string winner2Text, Color textColour, int playerScore){
		yield return new WaitForSecondsRealtime (afterDelay);

		float xPos = 0;
		float yPos = 0;

		float messageScale1 = 2f;
		float messageScale2 = 2.75f;

		// The upper line sits a quarter of the half-height above centre; the lower line sits at
		// the centre.
		yPos = _sceneBounds.extents.y * 0.25f;

		GameObject winner1Object = GetTextGameObject(winner1Text, xPos, yPos, messageScale1);
		Charset.ColourCharSetSprite (winner1Object, textColour);

		yPos = 0;

		GameObject winner2Object = GetTextGameObject(winner2Text, xPos, yPos, messageScale2);
		Charset.ColourCharSetSprite (winner2Object, textColour);

		ControllerHelper.Base().VibrateStart(VibrateIntensity.Moderate);
		_soundFxPlayer.Play ("ScoreUp");

		yield return new WaitForSeconds (1.5f);

		if(winner1Object != null)
			Destroy(winner1Object);

		if(winner2Object != null)
			Destroy(winner2Object);

		yPos = _sceneBounds.extents.y * 0.25f;

		GameObject scoreLabeObject = GetTextGameObject(LocalizationManager.Instance.Value("score"), xPos, yPos, messageScale1);
		Charset.ColourCharSetSprite (scoreLabeObject, ColourHelper.WhiteColour);

		yPos = 0;

		// The sign is always shown: -5 gives "-5", 0 gives "+0" and 12 gives "+12".
		var scoreText = playerScore < 0 ? "-" + Mathf.Abs(playerScore).ToString() : "+" + playerScore.ToString();

		GameObject scoreObject = GetTextGameObject(scoreText, xPos, yPos, messageScale2);

		// Zero or a positive score gets the colour cycle and the best-time sound.
		if(playerScore >= 0){
			Charset.ColourCycleCharSetSprite(scoreObject);
			
			_soundFxPlayer.Play ("BestTime");

		} else {
			Charset.ColourCharSetSprite (scoreObject, ColourHelper.RedColour);
			_soundFxPlayer.Play ("NoBest");
		}

		ControllerHelper.Base().VibrateStart(VibrateIntensity.Moderate);
	}

	/// <summary>
	/// Builds a text sprite in the HUDElement layer. It is parented here at local z 1 with uniform
	/// scale and sorting order 500.
	/// </summary>
	private GameObject GetTextGameObject(string text, float xPos, float yPos, float scale){
		Rect spriteSize;

		var messageObject = Charset.Instance.GetStringAsSprite (text, out spriteSize, HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
		messageObject.transform.SetParent (transform);
		messageObject.transform.localPosition = new Vector3(xPos, yPos, 1);
		messageObject.transform.localScale = new Vector3(scale, scale, scale);

		Charset.SortingOrder (messageObject, 500);

		return messageObject;
	}

	/// <summary>
	/// The integer counterpart of GetTextGameObject; digits is passed through to GetIntAsSprite.
	/// </summary>
	private GameObject GetNumberGameObject(int number, float xPos, float yPos, float scale, int digits = 0){
		Rect spriteSize;
		
		var messageObject = Charset.Instance.GetIntAsSprite (number, out spriteSize, digits, HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
		messageObject.transform.SetParent (transform);
		messageObject.transform.localPosition = new Vector3(xPos, yPos, 1);
		messageObject.transform.localScale = new Vector3(scale, scale, scale);
		
		Charset.SortingOrder (messageObject, 500);
		
		return messageObject;
	}

	/// <summary>
	/// Uses the Foreground layer and order 999, unlike GetTextGameObject. The value appears 0.75 s
	/// after the heading.
	/// </summary>
	private IEnumerator AnimateCompleteTimeText(int yourTime, bool isBestTime)
	{
		float xPos = 0;
		float yPos = 0;

		float messageScale = 2;
		float newBestScale = 2.25f;

		string messageKey = isBestTime ? "newbesttime" : "yourtime";
		Color timeColour = isBestTime ? ColourHelper.YellowColour : ColourHelper.WhiteColour;
		float timeScale = isBestTime ? newBestScale : messageScale;
		
		//YOUR TIME OR NEW BEST TIME TEXT
		yPos = _sceneBounds.extents.y * 0.25f;
		
		Rect spriteSize;
		// The heading is padded with a space on each side and is always scaled at messageScale,
		// whatever timeScale is.
		var messageObject = Charset.Instance.GetStringAsSprite (" " + LocalizationManager.Instance.Value (messageKey) + " ", out spriteSize, HSGlobals.GameGlobals.SortingLayers.Foreground, HSGlobals.GameGlobals.GameLayers.HUD);
		messageObject.transform.SetParent (transform);
		messageObject.transform.localPosition = new Vector3(xPos, yPos, 1);
		messageObject.transform.localScale = new Vector3(messageScale, messageScale, messageScale);
		
		Charset.ColourCharSetSprite (messageObject, ColourHelper.CyanColour);
		Charset.SortingOrder (messageObject, 999);

		float waitTime = 0.75f;
		yield return new WaitForSeconds (waitTime);

		// Formats as mm:ss. For example, 125 s gives 2 and 5, padded to "02:05". Because only the
		// last two characters are kept, minutes above 99 show only their last two digits.
		int minutes = yourTime / 60;
		int seconds = yourTime % 60;

		var minText = "0" + minutes.ToString ();
		var secText = "0" + seconds.ToString ();
		minText = minText.Substring (minText.Length - 2);
		secText = secText.Substring (secText.Length - 2);
		
		//YOUR TIME VALUE
		yPos = 0;
		var timeObject = Charset.Instance.GetStringAsSprite (string.Format ("{0}:{1}", minText, secText), out spriteSize, HSGlobals.GameGlobals.SortingLayers.Foreground, HSGlobals.GameGlobals.GameLayers.HUD);
		timeObject.transform.SetParent (transform);
		timeObject.transform.localPosition = new Vector3(xPos, yPos, 1);
		timeObject.transform.localScale = new Vector3(timeScale, timeScale, timeScale);
		
		Charset.ColourCharSetSprite (timeObject, timeColour);
		Charset.SortingOrder (timeObject, 999);
		
		if(isBestTime)
		{
			// A new best gets the colour cycle on top of the yellow already set.
			Charset.ColourCycleCharSetSprite(timeObject);
			
			_soundFxPlayer.Play ("BestTime");
		}else{
			_soundFxPlayer.Play ("NoBest");
		}
	}


	private void AnimateAlien()
	{
		if(_GameOverAlienPrefab == null)
			return;

		// Placed at this handler's centre at local z 1.
		var alien = Instantiate( _GameOverAlienPrefab ) as GameObject;
		alien.transform.parent = transform;
		alien.transform.localPosition = new Vector3 (0, 0, 1);
	}

	private void BuildOptionMenus(){
		// For example, a scene width of 1920 gives -960 - 1000 = -2960, applied as the world x of
		// each menu.
		float offFullScreenX = -(CameraHelper.SceneCameraBounds.size.x * 0.5f) + (Menu_OffSceen_X);

		// The menus are gathered here once, so menus created later are not known to SelectMenu.
		var screens = FindObjectsOfType<MenuSelector>();
		
		if(screens != null){
			_menus = new List<MenuSelector>(screens);
		}
		
		foreach(var screen in _menus){
			var pos = screen.transform.position;
			screen.transform.position = new Vector3(offFullScreenX, pos.y, pos.z);
		}
	}

	private void LoadLevelCompleteScene(){

		// Kills every tween and restores normal time scale before fading to the LevelComplete
		// scene.
		DOTween.KillAll ();
		GameHelper.SetTimeScale(1.0f);
		SceneFader.Instance.FadeToScene ("LevelComplete");
	}
}
