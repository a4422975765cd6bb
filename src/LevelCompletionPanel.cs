/*
 * Shows the player's completion percentage for the current skill level as an "L<percent>%" text
 * sprite under this object. Each BuildPanel call destroys the previous sprite and replaces it with
 * a new one.
 */
using UnityEngine;
using HSGlobals;
using HyperSentinel;

public class LevelCompletionPanel : MonoBehaviour {

    private GameObject _percentObject;



    public Color TextColour = ColourHelper.WhiteColour;
    public float TextScale = 1.0f;

    public void BuildPanel () {

        PlayerSettings gamerData = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber);

        int percent = PlayerCompletionStatus.GetSkillLevelCompletionPercent(GameGlobals.PlayerNumber, gamerData.SkillLevel);

        if (_percentObject != null) {
            Destroy(_percentObject);
        }


        Rect levelRect;
        // Charset returns the rendered string's rectangle in levelRect, and the offset below is
        // worked out from it.
        GameObject levelObject = Charset.Instance.GetStringAsSprite("L" + percent.ToString() + "%", out levelRect, GameGlobals.SortingLayers.HUDElement, GameGlobals.GameLayers.HUD);

        Charset.ColourCharSetSprite(levelObject, TextColour);
        levelObject.transform.parent = transform;



        // The offset is half the text width minus 4. A 20-unit-wide string gives (10 - 4) = 6, so
        // it sits at x = 6 * TextScale. The offset is multiplied by TextScale so the spacing stays
        // in proportion at any scale.
        float positionOffset = ((levelRect.width * 0.5f) - 4.0f);
        levelObject.transform.localPosition = new Vector3(positionOffset * TextScale, 0, 0);
        levelObject.transform.localScale = new Vector3(TextScale, TextScale, TextScale);
        // The sprite is kept so that the next BuildPanel call can destroy it before drawing again.
        _percentObject = levelObject;

       
	
	}
}
