using UnityEngine;
using DG.Tweening;

public class ControlsSceneLoader : MonoBehaviour 
{
	ImagePrompt[] m_Prompts;
	MusicPlayer m_MusicPlayer;
	
	void Awake()
	{
		m_Prompts = GetComponentsInChildren<ImagePrompt>();
		
		m_MusicPlayer = AudioUtils.GetMusicPlayer();	
	}
	
	/// <summary>
	/// Start is called once before first frame.
	/// </summary>
	void Start ()
	{
		m_MusicPlayer.Play("MusicTheme", 1f);
		this.SnapPrompts();
	}

	private void ButtonWasPressed()
	{
		// Check to see if we have a prompt open.
		if (HSGlobals.GameGlobals.IsSystemPromptDisplayed)
			return;
		// Input is ignored while a system prompt is open, so the prompt's own button press does
		// not also leave the scene.
		this.LoadTitleScene();
	}
	
	/// <summary>
	/// Loads the title scene.
	/// </summary>
	private void LoadTitleScene()
	{
		SceneFader.Instance.FadeToScene("Title", false);
	}	

	private void SnapPrompts()
	{
		if (m_Prompts == null)
		{
			return;
		}
		
		foreach(ImagePrompt prompt in m_Prompts)
		{
			// Snapping comes before Show, which rescales the prompt afterward; the padding still
			// uses PromptScale, so the offset matches the final scale.
			prompt.SnapToPosition();
			prompt.Show();
		}
	}
}
