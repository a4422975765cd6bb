/*
 * Runs the choice picked on the game-over menu. End and Retry both reset the time scale to 1.
 * Retry restarts the current level scene. End fades to the title scene in Horde mode and to the
 * end-game score scene otherwise. Every scene change first kills all DOTween tweens.
 */
using UnityEngine;
using HSGlobals;

public class GameOverOptionsRun : MonoBehaviour
{
	public void OptionRun(GameGlobals.MenuOptionType optionType)
	{
   	switch (optionType) 
		{
			// End Game
			case GameGlobals.MenuOptionType.End:
   			GameHelper.SetTimeScale(1.0f);
   			EndGame();
   		break;
         
			// Retry
         case GameGlobals.MenuOptionType.Retry:
   			GameHelper.SetTimeScale(1.0f);
   			ReLoadGameplayScene();
   		break;
		}
	}

   private void ReLoadGameplayScene()
   {
      DG.Tweening.DOTween.KillAll();
		PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).RetryLevel();

		string currentLevelID = "0" + PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentLevel;
		// Keeps the last two characters, so CurrentLevel 7 gives "07" and scene "Level07", while
		// 12 gives "12".
		currentLevelID = currentLevelID.Substring(currentLevelID.Length - 2);
		string currentLevelName = string.Format("Level{0}", currentLevelID);
		SceneFader.Instance.FadeToScene(currentLevelName);
   }
	
   private void EndGame (){
		if (PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).GameMode == GameGlobals.GameMode.Horde) 
		{
      	LoadTitleScene();
		}
		else
		{
			LoadEndGameScoreScene();
		}
	}
	
	private void LoadEndGameScoreScene()
	{
		DG.Tweening.DOTween.KillAll();
		SceneFader.Instance.FadeToScene("EndGameScore");
   }
	
   private void LoadTitleScene()
	{
		DG.Tweening.DOTween.KillAll();
		SceneFader.Instance.FadeToScene("Title");
   }

}
