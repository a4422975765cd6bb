/*
 * Shows or hides a short-code label and a URL prompt, both found as children in Awake. Start fills
 * the prompt from the localization table and hides both, and ShowMixerShortCode later writes the
 * code and reveals the two together.
 */
using UnityEngine;
using UnityEngine.UI;
using Microsoft.Mixer;
using GlobalExtensions;

public class MixerShortCodeHS : MonoBehaviour {

	private GameObject shortCodeObject;

	private GameObject urlObject;

	void Awake()
	{
		RectTransform _rectTransform = GetComponent<RectTransform>();

		shortCodeObject = _rectTransform.Find("ShortCode").gameObject;

		urlObject = _rectTransform.transform.Find("Url").gameObject;


	}


	// Use this for initialization
	void Start () {
		UpdateUrlText(HyperSentinel.Localization.LocalizationManager.Instance.Value("mixerUrlPrompt"));
		HideMixerShortCode();
	}
	
	public void ShowMixerShortCode(string shortCode)
	{
		UpdateShortCodeText(shortCode);

		shortCodeObject.SetActive(true);

		urlObject.SetActive(true);
	}

	public void HideMixerShortCode()
	{
		shortCodeObject.SetActive(false);

		urlObject.SetActive(false);
	}

	private void UpdateShortCodeText(string shortCode)
	{
		// Writes to the first Text found under the short-code object, searching it and its
		// children.
		Text text = shortCodeObject.GetComponentInChildren<Text>();

		text.text = shortCode;
	}

	private void UpdateUrlText(string urlText)
	{
		Text text = urlObject.GetComponentInChildren<Text>();

		// Capitalises the first letter of the localized prompt and appends a fixed web address
		// after a space.
		text.text = urlText.FirstCharToUpper() + " http://mixer.com/go";
	}
}
