/*
 * Draws a version label near the top-left corner with immediate-mode GUI, also in edit mode, but
 * only while InitialEngagementPrompt._firstLaunchOrRelaunch is true. The text is
 * Release.Version.Build from a loaded VersionNumber asset, with the region in brackets when it is
 * non-empty, plus AQA or FTL tags when those global flags are set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class VersionNumberDisplay : MonoBehaviour
{
    private VersionNumber _versionNumber;
    
    void Awake()
    {
        _versionNumber = Resources.Load("BuildVersionNumber") as VersionNumber;
    }

	void Update ()
	{
	
	}

    void OnGUI()
    {
        if (InitialEngagementPrompt._firstLaunchOrRelaunch)
        {
            string t;
            if (_versionNumber == null)
            {
                // If the asset is missing, the label shows 0.0.0, and the tags are still appended.
                t = "0.0.0";
            }
            else
            {
                t = String.Format("{0}.{1}.{2}", _versionNumber.Release, _versionNumber.Version, _versionNumber.Build);
                if (_versionNumber.Region != string.Empty)
                {
                    t += String.Format(" ({0})", _versionNumber.Region);
                }
            }

            if (HSGlobals.GameGlobals.AllowQAMode)
            {
                t += " AQA";
            }

            if (HSGlobals.GameGlobals.AllowOnlyFirst3Level)
            {
                t += " FTL";
            }

			int w = Screen.width;
			int h = Screen.height;

			var style = new GUIStyle();

			// Font size and box height are 2% of the screen height, using integer division: 1080
			// pixels gives 21.
			var rect = new Rect(w * 0.05f, h * 0.05f, 300f, h * 2 / 100);
			style.alignment = TextAnchor.UpperLeft;
			style.fontSize =  h * 2 / 100;
			style.normal.textColor = new Color (1f, 1f, 1f, 1f);

			GUI.Label(rect, t, style);
        }
    }
}
