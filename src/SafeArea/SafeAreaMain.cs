/*
 * Picks a safe-area definition by platform and pushes it, with the visibility and label settings,
 * to the SafeAreaGame on this object or a child, both at start and every frame. Holding all four
 * configured buttons together toggles the in-game overlay. The toggle fires only on the frame the
 * combination becomes complete, not while it stays held.
 */
using UnityEngine;

namespace SafeArea
{
	[ExecuteInEditMode]
	public class SafeAreaMain : MonoBehaviour
	{
		public bool	ShowAreaName = true;
		public bool	ShowInSceneView;
		public bool	ShowInGameView;
		
		public Platforms	m_Platform;

		// Button combo that toggles the safe zone view
		public string ButtonName0 = "Fire1";
		public string ButtonName1 = "Fire2";
		public string ButtonName2 = "Fire3";
		public string ButtonName3 = "Jump";
		
		private bool	m_Button0State = false;
		private bool	m_Button1State = false;
		private bool	m_Button2State = false;
		private bool	m_Button3State = false;
		
		private bool	m_SafeZoneEnabled = false;

        /// <summary>
        /// Indexed by the Platforms value cast to int, so the entry order must match that enum, and
        /// a value past the last entry throws.
        /// </summary>
        private SafeAreaDefinition[] m_SafeAreas = new SafeAreaDefinition[] {
            // Percentile (0-1) Safezones:
            new SafeAreaDefinition(true, new Rect(0.05f, 0.05f, 0.9f, 0.9f), new Rect(0.035f, 0.035f, 0.93f, 0.93f), Vector2.zero), 
            // PC, Pixel Safe Zones
            new SafeAreaDefinition(false, new Rect(100.0f, 40.0f, 1720.0f, 1000.0f), 
                                          new Rect(64.0f, 32.0f, 1792.0f, 1016.0f), 
                                          new Vector2(1920.0f, 1080.0f)),
		};

        public SafeAreaDefinition CurrentSafeArea
        {
            get { return m_SafeAreas[(int)m_Platform]; }
        }
		
		private bool HaveMagicButtonCombo ()
		{
			return m_Button0State && m_Button1State && m_Button2State && m_Button3State;
		}
		
		void Start ()
		{
			// Requires a SafeAreaGame on this object or a child; without one, the property sets
			// below throw.
			SafeAreaGame safeArea = gameObject.GetComponentInChildren<SafeAreaGame> ();

			safeArea.Visible = ShowInGameView;
			safeArea.CurrentSafeArea = CurrentSafeArea;
			safeArea.ShowAreaName = ShowAreaName;
		}

        // Toggle the safe area view in game with the button combo
		void Update () 
		{
			SafeAreaGame safeArea = gameObject.GetComponentInChildren<SafeAreaGame> ();

			// Read before the buttons are refreshed, this gives the previous frame's combo state,
			// so the check below reacts only to the press edge.
			bool	wasSafeZoneViewActive = HaveMagicButtonCombo ();

			m_Button0State = Input.GetButton (ButtonName0);
			m_Button1State = Input.GetButton (ButtonName1);
			m_Button2State = Input.GetButton (ButtonName2);
			m_Button3State = Input.GetButton (ButtonName3);
			
			if (!wasSafeZoneViewActive && HaveMagicButtonCombo ()) {
				m_SafeZoneEnabled = !m_SafeZoneEnabled;
				
				// Because m_SafeZoneEnabled starts false, the first combo always sets
				// ShowInGameView true, even if the inspector already had it on.
				ShowInGameView = m_SafeZoneEnabled;
			}
			
			safeArea.Visible = ShowInGameView;
			safeArea.CurrentSafeArea = CurrentSafeArea;
			safeArea.ShowAreaName = ShowAreaName;
		}
	}
}
