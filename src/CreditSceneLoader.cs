using UnityEngine;

public class CreditSceneLoader : MonoBehaviour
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
		m_MusicPlayer.Play("MusicLevelComplete", 1f);
		SnapPrompts();
	}

	private void LoadTitleScene()
	{
		SceneFader.Instance.FadeToScene("Title", false);
	}

	/// <summary>
	/// Snaps the prompt images to the correct position.
	/// </summary>
	private void SnapPrompts()
	{
		if (m_Prompts == null)
		{
			return;
		}

		foreach(ImagePrompt prompt in m_Prompts)
		{
			// Each prompt is placed at the left edge, then faded in.
			prompt.SnapToPosition();
			prompt.Show();
		}
	}

	/// <summary>
	/// Back button was pressed; load the title.
	/// </summary>
	private void BackButtonWasPressed()
	{
		this.LoadTitleScene();
	}
	
	/// <summary>
	/// Speed button is pressed.
	/// </summary>
	private void SpeedButtonIsPressed()
	{
	}
}
