using UnityEngine;

using HSGlobals;

//-- OptionAction - defines menu option navigation
public class OptionAction : MonoBehaviour
{
	//-- OptionType - defines which type of option it is
	public GameGlobals.MenuOptionType OptionType;

	//-- PreviousOption - option above (in vertical menu)
	public GameGlobals.MenuOptionType PreviousOption;
	
	//-- NextOption - option below (in vertical menu)
	public GameGlobals.MenuOptionType NextOption;
	
	//-- LeftOption - option left (in horizontal menu)
	public GameGlobals.MenuOptionType LeftOption;

	//-- RightOption - option right (in horizontal menu)
	public GameGlobals.MenuOptionType RightOption;
	
	//-- AltPreviousOption - alternative option above in vertical menu (for menus that re-use them)
	public GameGlobals.MenuOptionType AltPreviousOption;

	//-- AltNextOption - alternative option below in vertical menu (for menus that re-use them)
	public GameGlobals.MenuOptionType AltNextOption;
}
