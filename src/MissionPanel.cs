/*
 * Rebuilds the mission list. First it clears every child except the completion panels, then it
 * refreshes the level, medal and total summaries and creates twelve level elements. Each element
 * is coloured by whether it is the current level, an unlocked level or a locked level.
 */
using UnityEngine;
using DG.Tweening;
using HSGlobals;
using HyperSentinel;


public class MissionPanel : MonoBehaviour {

    public GameObject MissionElementPrefab;

    private LevelCompletionPanel _levelCompletionPanel;
    private MedalCompletionPanel _medalCompletionPanel;
    private TotalCompletionPanel _totalCompletionPanel;

    public float LevelScale = 1.0f;
    public Color LevelSelectedColour = ColourHelper.WhiteColour;
    public Color LevelUnlockedColour = ColourHelper.GreenColour;
    public Color LevelLockedColour = ColourHelper.GrayColour;

    void Awake() {
        _levelCompletionPanel = GetComponentInChildren<LevelCompletionPanel>();
        _medalCompletionPanel = GetComponentInChildren<MedalCompletionPanel>();
        _totalCompletionPanel = GetComponentInChildren<TotalCompletionPanel>();
    }

    public void BuildPanel() {
        // Children tagged CompletionPanel are kept because the cached summary panels live there.
        // Destroy is deferred, so the loop over the children is not disturbed.
        foreach (Transform child in transform) {
            if (child.tag != GameGlobals.GameObjectTags.CompletionPanel) {
                Destroy(child.gameObject);
            }
        }

        _levelCompletionPanel.BuildPanel();
        _medalCompletionPanel.BuildPanel();
        _totalCompletionPanel.BuildPanel();
        CreateMissionElements();
    }

    private void CreateMissionElements() {


        float offset = 0.0f;
        // Each step moves down 9, with an extra 2 before indices 0, 3, 6 and 9, which groups the
        // levels in threes. That gives y = -11, -20, -29, -40 and so on down to -107 for index 10.
        for (int index = 0; index < 11; index++) {
            GameObject element = (GameObject)Instantiate(MissionElementPrefab);
            element.transform.parent = transform;
            offset -= 9.0f;
            if ((index % 3) == 0) {
                offset -= 2.0f;
            }
            element.transform.localPosition = new Vector3(0, offset, 0);
            BuildPanelElement(element, index);
        }

        GameObject bossElement = (GameObject)Instantiate(MissionElementPrefab);
        bossElement.transform.parent = transform;
        // The boss element (level 12) sits a further 12 below the last regular element, at -119.
        offset -= 12.0f;
        bossElement.transform.localPosition = new Vector3(0, offset, 0);
        BuildPanelElement(bossElement, 11);
    }

    private void BuildPanelElement(GameObject element, int elementIndex) {
        if (element == null) {
            return;
        }

        MissionPanelElement missionElement = element.GetComponent<MissionPanelElement>();
        missionElement.LevelNumber = elementIndex + 1;
        missionElement.LevelScale = LevelScale;
        PlayerSettings gamerData = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber);
        if (gamerData.CurrentLevel == missionElement.LevelNumber) {
            missionElement.LevelColour = LevelSelectedColour;
        }
        else {
            // The unlocked flag comes from the arcade records for the current skill level, indexed
            // by LevelNumber - 1.
            missionElement.LevelColour = gamerData.MissionRecords.ArcadeMissionData(gamerData.SkillLevel)[missionElement.LevelNumber - 1].IsUnlocked ? LevelUnlockedColour : LevelLockedColour;
        }
        
        missionElement.UpdateModePips(false,false);
    }
}
