// The level scenes' menus under the HUD (see Scenes.cs): the pause menu with the settings, controls and medal-info
// menus it swaps to (built as on the title) and the game-over menu.
using UnityEngine;
using MenuType = HSGlobals.GameGlobals.MenuType;
using Opt = HSGlobals.GameGlobals.MenuOptionType;

public static partial class Scenes
{
    static partial void AddLevelMenus(GameObject hud)
    {
        MenuSelector pause = Menu<PauseOptionsRun>("PauseMenu", MenuType.Pause, MenuType.None, hud);
        Option(pause, Opt.Resume);
        Option(pause, Opt.Retry);
        Option(pause, Opt.Options);
        Option(pause, Opt.Medals);
        Option(pause, Opt.Quit);

        MenuSelector settings = SettingsMenu(MenuType.Pause, hud);
        Option(settings, Opt.PauseControls).GetComponent<OptionRender>().OptionText = "controls";
        Menu<MenuControlsOptionRun>("MenuControls", MenuType.ControlsDisplay, MenuType.PauseSettings, hud);
        MedalInfoMenu(MenuType.Pause, hud);

        MenuSelector gameOver = Menu<GameOverOptionsRun>("GameOverMenu", MenuType.GameOver, MenuType.None, hud);
        Option(gameOver, Opt.Retry);
        Option(gameOver, Opt.End);
    }
}
