/*
 * Drives the medal info screen from menu input. Focusing a medal option recolours the medal names
 * and shows that medal's details. Left and right on the level selector step the player's
 * MedalInfoCurrentLevel. The level text, medal names and description are then redrawn from that
 * value. Child MedalLevelSetting, MedalTypeSetting and MedalInfoPanel components all read the same
 * stored level, so it must be written before they re-render.
 */
using UnityEngine;

public class MedalInfoOptionsRun : MonoBehaviour {

	public void OptionFocus(HSGlobals.GameGlobals.MenuOptionType optionType)
	{
		// Stays 0 for any option other than the five medal selects. In that case only the
		// clear-to-yellow pass below runs.
		int focusedMedal = 0;

		switch (optionType)
		{
			case HSGlobals.GameGlobals.MenuOptionType.MedalInfoMedalSelect1:
				focusedMedal = 1;
				break;

			case HSGlobals.GameGlobals.MenuOptionType.MedalInfoMedalSelect2:
				focusedMedal = 2;
				break;

			case HSGlobals.GameGlobals.MenuOptionType.MedalInfoMedalSelect3:
				focusedMedal = 3;
				break;
			
			case HSGlobals.GameGlobals.MenuOptionType.MedalInfoMedalSelect4:
				focusedMedal = 4;
				break;
			
			case HSGlobals.GameGlobals.MenuOptionType.MedalInfoMedalSelect5:
				focusedMedal = 5;
				break;

		}


		// clear all colours
		RenderMedalText(0, Color.yellow);

		if (focusedMedal > 0)
		{
			// update focused colour
			RenderMedalText(focusedMedal, Color.white);
			RenderMedalDescription(focusedMedal);

		}
	}

	public void OptionLeft(HSGlobals.GameGlobals.MenuOptionType optionType)
	{
		switch (optionType)
		{
			case HSGlobals.GameGlobals.MenuOptionType.MedalInfoLevelSelect:
				DecrementLevel();
				RenderLevelText();
				RenderMedalText(0, Color.yellow);	// clear selection
				RenderMedalDescription(1);
				break;
		}
	}


	public void OptionRight(HSGlobals.GameGlobals.MenuOptionType optionType)
	{
		switch (optionType)
		{
		case HSGlobals.GameGlobals.MenuOptionType.MedalInfoLevelSelect:
			IncrementLevel();
			RenderLevelText();
			RenderMedalText(0, Color.yellow);	// clear selection
			RenderMedalDescription(1);
			break;
		}
	}

	/// <summary>
	/// Running the level selector behaves the same as pressing right.
	/// </summary>
	public void OptionRun(HSGlobals.GameGlobals.MenuOptionType optionType)
	{
		switch (optionType)
		{
			case HSGlobals.GameGlobals.MenuOptionType.MedalInfoLevelSelect:
				OptionRight(optionType);
				break;
		}
	}


	public void RenderLevelText()
	{
		MedalLevelSetting ms = GetComponentInChildren<MedalLevelSetting>();
		if (ms != null)
		{
			ms.RenderSetting();
		}
	}


	public void RenderMedalText(int medalToRender, Color colour)
	{
		MedalTypeSetting[] ts = GetComponentsInChildren<MedalTypeSetting>();
		foreach (MedalTypeSetting t in ts)
		{
			// A medalToRender of 0 matches every child, which is how all names are reset to one
			// colour.
			if (medalToRender == 0 || medalToRender == t.MedalNumber)
			{
				t.RenderSetting(colour);
			}
		}
	}

	public void RenderMedalDescription(int medalToRender)
	{
		MedalInfoPanel mp = GetComponentInChildren<MedalInfoPanel>();
		if (mp != null)
		{
			mp.LevelNumber = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).MedalInfoCurrentLevel;
			mp.MedalIndex = medalToRender;
			mp.UpdatePanel(false);
		}
	}



	void DecrementLevel()
	{
		int currentLevel = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).MedalInfoCurrentLevel;

		if (HSGlobals.GameGlobals.AllowOnlyFirst3Level == true)
		{
			// With only three levels the step wraps within 1 to 3, so 1 goes to ((1-2)+3)%3+1 = 3,
			// then 3 goes to 2 and 2 goes to 1.
			currentLevel=(((currentLevel - 1 - 1) + 3) % 3) + 1;
		}
		else
		{
			if (HSGlobals.GameGlobals.Demo_Game == true)
			{
				if (currentLevel == 1)
				{
					// In a demo, stepping down cycles 1 to 5, then 5 to 2, then 2 to 1, so only
					// levels 1, 2 and 5 are visited from there.
					currentLevel = 5; // skip to DEMO level (even though it not ordered with the others)
				}
				else if (currentLevel == 5)
				{
					currentLevel = 2; // skip to second level			
				}
				else
				{
					currentLevel--;
				}
			}
			else
			{
				currentLevel--;	
			}
		}
		
		
		
		// Stepping below level 1 wraps to the highest level number.
		if (currentLevel < 1)
		{
			currentLevel = HSGlobals.GameGlobals.LevelNumber_Maximum;
		}

		PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).MedalInfoCurrentLevel = currentLevel;
	}

	void IncrementLevel()
	{
		int currentLevel = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).MedalInfoCurrentLevel;

		if (HSGlobals.GameGlobals.AllowOnlyFirst3Level == true)
		{
			// With only three levels this wraps forward, so 1 goes to (1+3)%3+1 = 2, then 2 goes
			// to 3, and 3 goes back to 1.
			currentLevel=(((currentLevel - 1 + 1) + 3) % 3) + 1;
		}	
		else
		{
			if (HSGlobals.GameGlobals.Demo_Game == true)
			{
				if (currentLevel == 2)
				{
					// From 2 a demo jumps to 5; from 5 it wraps back to 1.
					currentLevel = 5; // skip to NEXT demo
				}
				else if (currentLevel == 5)
				{
					currentLevel = 1; // back to first level
				}
				else
				{
					currentLevel++;
				}
			}
			else
			{
				currentLevel++;	
			}
		}
		
		
		
		// Stepping past the highest level wraps back to level 1.
		if (currentLevel > HSGlobals.GameGlobals.LevelNumber_Maximum)
		{
			currentLevel = 1;
		}

		PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).MedalInfoCurrentLevel = currentLevel;
	}

}
