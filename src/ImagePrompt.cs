using UnityEngine;
using DG.Tweening;
using GlobalExtensions;
using HyperSentinel;
using HyperSentinel.Localization;
using HSGlobals;

[RequireComponent(typeof(SpriteRenderer))]
public class ImagePrompt : MonoBehaviour
{
	public enum OperationType
	{
		None, 
		Back
	}
	
	public enum PlatformPromptTypes
	{
		Default,
		Switch
	}

	public OperationType _OperationType;
	public PlatformPromptTypes PlatformPromptType;
	public bool SnapToLeft = true;
	public Sprite PromptImage;
	public string PromptText;
	public Color PromptTextColour = ColourHelper.WhiteColour;
	public Vector3 PromptScale = new Vector3(1f, 1f, 1f);
	public string PromptSortingLayer = GameGlobals.SortingLayers.Foreground;
	public float SafeAreaPaddingX = 40f;
	public bool AnimateFadeIn = true;
	public bool SupressForAndroid = false;
	public bool SupressForPCMAC = false;
	public bool SupressForSwitch = false;

	/// <summary>
	/// Not used by the code shown.
	/// </summary>
	private Vector3 hidePosition = new Vector3(0f, 10000f, 0f);

	private SpriteRenderer _spriteRenderer;
	private GameObject _optionText;
	private Bounds _buttonBounds;
	private Sprite _androidBackSprite;
	private Vector3 position;

	void Awake()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Start is called just before any of the
	/// Update methods is called the first time.
	/// </summary>
	void Start()
	{
		// Captured before any snapping, so it holds the position as placed in the scene.
		position = this.transform.position;

		// Create a back Sprite.
		Texture2D tex = Resources.Load("Images/PlatformButtons/B-Select-Touch") as Texture2D;
		// This sprite replaces PromptImage on Back prompts whenever the controls are touch.
		_androidBackSprite = SpriteHelper.CreateSpriteFromTexture(tex);

		// Assign the Prompt Sprite.
		if (PlatformPromptType == PlatformPromptTypes.Default)
		{
			if (PromptImage != null)
			{
				this._spriteRenderer.sprite = this.PromptImage;
			}
		} 
		else 
		{
			// Non-default prompt types disable this component, so Update stops refreshing
			// visibility, but Start still runs the rest of its setup below.
			this.enabled = false;
		}

		if (SupressForAndroid && Application.platform == RuntimePlatform.Android)
		{
			// This deactivates the prompt on Android only when the flag is set.
			this.gameObject.SetActive(false);
		}

		// Run once now so that the first frame already matches the input mode, before Update
		// starts running.
		UpdateImagePromptVisibility();
	}

	/// <summary>
	/// Sets the visibility.
	/// </summary>
	/// <param name="bVisible">If set to <c>true</c> b visible.</param>
	/// <param name="bChildrenVisible">If set to <c>true</c> b children visible.</param>
	private void SetVisibility(bool bVisible, bool bChildrenVisible)
	{
		// Get visuals on children.
		SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer sr in srs)
		{
			// GetComponentsInChildren also returns this object's own renderer, so the self
			// renderer is set again below and bVisible wins for it.
			sr.enabled = bChildrenVisible;
		}

		// Get visuals on self.
		var vsr = this.GetComponent<SpriteRenderer>();
		if (vsr != null)
		{
			vsr.enabled = bVisible;
		}
	}

	/// <summary>
	/// Updates the visibility based on input method, either touch or other controls.
	/// </summary>
	private void UpdateImagePromptVisibility()
	{
		switch(_OperationType)
		{
		case OperationType.Back:
			if (OptionInput.ControlsAreTouch)
			{
				// On touch the Back icon itself stays visible but its child text is hidden.
				SetVisibility(true, false);
			}
			else
			{
				SetVisibility(true, true);
			}
			_spriteRenderer.sprite = OptionInput.ControlsAreTouch ? _androidBackSprite : PromptImage;
			break;
		case OperationType.None:
			if (OptionInput.ControlsAreTouch)
			{
				// Plain prompts are meaningless on touch, so they are hidden completely.
				SetVisibility(false, false);
			}
			else
			{
				SetVisibility(true, true);
			}
			break;
		}
	}

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update()
	{
		// Polled every frame so prompts follow a switch between touch and other controls during
		// play.
		UpdateImagePromptVisibility();
	}

	/// <summary>
	/// Builds the bounding box.
	/// </summary>
	/// <returns>The bounding box.</returns>
	private Bounds BuildBoundingBox()
	{
		var sr = GetComponent<SpriteRenderer>();
		SpriteRenderer[] childSrs = GetComponentsInChildren<SpriteRenderer>();
		
		Bounds b = new Bounds();
		if (sr != null)
		{
			b = new Bounds(sr.bounds.center, sr.bounds.size);
			foreach (SpriteRenderer childSr in childSrs)
			{
				// Zero-sized renderers, such as empty text, are skipped so they do not stretch the
				// bounds toward the origin.
				if (childSr.bounds.size.x == 0f ||
				    childSr.bounds.size.y == 0f)
				{
					continue;
				}
				b.Encapsulate(childSr.bounds);
			}
		}
		else if (childSrs.Length >= 1)
		{
			b = new Bounds(childSrs[0].bounds.center, childSrs[0].bounds.size);
			for (int j = 1; j < childSrs.Length; j++)
			{
				if (childSrs[j].bounds.size.x == 0f ||
				    childSrs[j].bounds.size.y == 0f)
				{
					continue;
				}
				b.Encapsulate(childSrs[j].bounds);
			}
		}
		
		// The collider is added only once; later rebuilds keep its first size even if the text
		// changes.
		if (!this.gameObject.GetComponent<BoxCollider2D>()) {
			// Add a collider and mark this as a back button.
			BoxCollider2D bc = this.gameObject.AddComponent<BoxCollider2D>();
			this.gameObject.tag = "OptionBack";
			bc.size = b.size;
		}
		
		return b;
	}

	/// <summary>
	/// Snaps the sprite to the left of the screen.
	/// We rely on the default camera field of view size being a sensible size which we use to position the button to the left.
	/// </summary>
	public void SnapToPosition()
	{
		if (!SnapToLeft)
		{
			return;
		}
		
		// Update the Sprite position.
		if (_spriteRenderer == null)
		{
			return;
		}
		// Left edge of the scene camera plus padding scaled by the prompt, for example -extents +
		// 40 when the scale is 1.
		float xPos = -CameraHelper.SceneCameraBounds.extents.x + (SafeAreaPaddingX * PromptScale.x);
		transform.position = new Vector3(xPos, 
		                                 this.transform.position.y,
		                                 this.transform.position.z);
	}

	/// <summary>
	/// Snaps the position to inline the left corner.
	/// </summary>
	/// <param name="camera">Camera.</param>
	public void SnapToPosition(Camera camera)
	{
		if (!SnapToLeft)
		{
			return;
		}
		
		// Update the Sprite position.
		if (_spriteRenderer == null)
		{
			return;
		}
		
		Bounds cameraBounds = camera.OrthographicBounds();
		float xPos = -cameraBounds.extents.x + (SafeAreaPaddingX * PromptScale.x);					 
		// This sets the local position, so it assumes the parent is aligned with the given camera.
		transform.localPosition = new Vector3(xPos, 
		                                      this.transform.localPosition.y,
		                                      this.transform.localPosition.z);
	}

	/// <summary>
	/// Hide the prompt.
	/// </summary>
	public void Hide()
	{
		if (AnimateFadeIn)
		{
			if (_spriteRenderer != null)
			{
				// A zero-length fade sets alpha at once; SetUpdate(true) lets it run while
				// timeScale is 0.
				_spriteRenderer.DOFade(0f, 0f).SetUpdate(true);
			}
			
			if (_optionText != null)
			{
				_optionText.AnimateAlpha(0f, 0f);
			}
		}
	}

	/// <summary>
	/// Shows the prompt.
	/// </summary>
	public void Show()
	{
		// Update the prompt text.
		BuildPromptText ();

		// Update the scale.
		this.transform.localScale = this.PromptScale;

		// Update the visibility.
		if (AnimateFadeIn)
		{
			if (_spriteRenderer != null)
			{
				_spriteRenderer.DOFade(1f, 0.5f).SetUpdate(true);
			}
			
			if (_optionText != null)
			{
				_optionText.AnimateAlpha(1f, 0.5f);
			}
		}
	}

	/// <summary>
	/// Builds the prompt text.
	/// </summary>
	private void BuildPromptText()
	{
		// Destroy any prompt text.
		if (_optionText != null)
		{
			Destroy(_optionText);
		}

		// Update the Prompt text label.
		if (!PromptText.IsNullOrEmpty())
		{
			var sText = LocalizationManager.Instance.Value(PromptText.ToLowerInvariant());
			Rect bounding;
			_optionText = Charset.Instance.GetStringAsSprite(sText, out bounding, 
			                                                 PromptSortingLayer, GameGlobals.GameLayers.HUD);
			_optionText.transform.parent = this.transform;
			// The text starts right of the icon: half the text width plus half the sprite width,
			// measured from the icon centre.
			_optionText.transform.localPosition = new Vector3((bounding.width * 0.5f) + (_spriteRenderer.size.x * 0.5f), 0);
			_optionText.transform.localScale = new Vector3(1f, 1f, 1f);
			Charset.ColourCharSetSprite(_optionText, PromptTextColour);
			Charset.SortingOrder(_optionText, 0);
		}

		// Update the spriterenderer bounds.
		if (_OperationType == OperationType.Back)
		{
			// Only Back prompts get bounds and a tappable collider.
			_buttonBounds = BuildBoundingBox();
		}

		// Update visuals.
		UpdateImagePromptVisibility();
	}
}
