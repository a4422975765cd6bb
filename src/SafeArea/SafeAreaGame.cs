/*
 * Draws action-safe and title-safe rectangles as translucent GUI boxes over the screen while made
 * visible. A controller sets the definition, visibility and label flag every frame. Percentile
 * definitions are scaled by the current screen size, and pixel definitions are used as given.
 */
using UnityEngine;

namespace SafeArea
{
	[ExecuteInEditMode]
	public class SafeAreaGame : MonoBehaviour
	{
		
		private Color			m_Color;
		
		private Rect			m_ActionSafeArea;
		private Rect			m_TitleSafeArea;
		
		private SafeAreaDefinition	m_SafeArea;
		private bool				m_Visible;
		private bool				m_ShowAreaName;
		
		public SafeAreaGame ()
		{
			m_Visible = false;
			m_ShowAreaName = true;
			m_Color = new Color (1f, 1f, 1f, 0.75f);
			m_TitleSafeArea = new Rect ();
			m_ActionSafeArea = new Rect ();
		}
		
		public SafeAreaDefinition CurrentSafeArea {
			set {
				m_SafeArea = value;
			}
			get {
				return m_SafeArea;
			}
		}
		
		public bool Visible {
			set {
				m_Visible = value;
			}
		}
		
		public bool ShowAreaName {
			set {
				m_ShowAreaName = value;
			}
		}
		
		private void DrawSafeZones ()
		{
			// GUI.color tints every following GUI call in this pass, including both boxes.
			GUI.color = m_Color;

            // Figure out height and width. Pixel safe zones are not scaled
            SafeAreaDefinition sad = m_SafeArea;
            // A definition must be assigned before a visible draw, because reading fields from a
            // null definition throws.
            float sw = Screen.width;
            float sh = Screen.height;
            if (!sad.Percentile) { sw = 1f; sh = 1f; }
			
            // Do the scaling
            m_ActionSafeArea.Set(sw * sad.SafeActionArea.xMin, sh * sad.SafeActionArea.yMin, sw * sad.SafeActionArea.width, sh * sad.SafeActionArea.height);
            // For example, the title rectangle (0.05, 0.05, 0.9, 0.9) on a 1920x1080 screen
            // becomes (96, 54, 1728, 972).
            m_TitleSafeArea.Set(sw * sad.SafeTitleArea.xMin, sh * sad.SafeTitleArea.yMin, sw * sad.SafeTitleArea.width, sh * sad.SafeTitleArea.height);
			
			GUI.Box (m_ActionSafeArea, m_ShowAreaName ? "Action Safe Area" : string.Empty);
			GUI.Box (m_TitleSafeArea, m_ShowAreaName ? "Title Safe Area" : string.Empty);
		}
		
		void OnGUI ()
		{
			if (m_Visible) {
				DrawSafeZones ();
			}
		}
	}

    /// <summary>
    /// Percentile selects whether the rectangles are fractions of the screen (true) or pixel values
    /// (false).
    /// </summary>
    public class SafeAreaDefinition
    {
        public bool Percentile;
        public Rect SafeTitleArea;
        public Rect SafeActionArea;
        public Vector2 NativeResolution;
        public SafeAreaDefinition(bool percentile, Rect safeTitleArea, Rect safeActionArea, Vector2 resolution)
        {
            Percentile = percentile;
            SafeTitleArea = safeTitleArea;
            SafeActionArea = safeActionArea;
            NativeResolution = resolution;
        }
    }
}
