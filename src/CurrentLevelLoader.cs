using UnityEngine;
using UnityEngine.SceneManagement;
using HSGlobals;

/// <summary>
/// Simple scene loader that loads the current saved level and runs it.
/// </summary>
public class CurrentLevelLoader : MonoBehaviour
{
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// Reset because earlier pause or slow-motion screens may leave timeScale changed.
		Time.timeScale = 1f;
		LoadCurrentLevelScene();
	}

	/// <summary>
	/// Loads the current level.
	/// </summary>
	private void LoadCurrentLevelScene()
	{
		var palyerSettings = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber);
		// Zero-padded to two digits, so level 3 loads Level03 and level 12 loads Level12; numbers
		// of three digits or more keep only their last two.
		string sCurrLevel = "0" + palyerSettings.CurrentLevel;
		sCurrLevel = sCurrLevel.Substring(sCurrLevel.Length - 2);
		string sScene = string.Format("Level{0}", sCurrLevel);
		SceneManager.LoadScene(sScene);
	}
}
