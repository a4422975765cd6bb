/*
 * Shows one text banner at a time on the HUD. ShowBannerMessage removes any earlier banner and
 * renders the text as a sprite through Charset. A DOTween sequence then animates the sprite and
 * destroys it when the sequence completes. An optional frame object is shown alongside the banner
 * and hidden on a timer.
 */
using HSGlobals;
using UnityEngine;
using DG.Tweening;

public class MessageBannerHandler : MonoBehaviour
{
   public GameObject MessageFrame;
	private GameObject _bannerMessageObject;
   private Sequence _animationSequence;
   public Color MessageColour = Color.yellow;
   public float BannerYPos = 60f;

	public void ShowBannerMessage(string messageText, float displayDuration)
   {
   	ClearBannerMessage();
   	
    	Rect messageRect;
    	GameObject messageSprite = Charset.Instance.GetStringAsSprite(messageText, out messageRect, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.HUD);
   	Charset.ColourCharSetSprite(messageSprite, MessageColour);
   	Charset.SortingOrder(messageSprite, 10);
		messageSprite.layer = (int)GameGlobals.GameLayers.HUD;
		messageSprite.transform.parent = transform;
		messageSprite.transform.localPosition= new Vector3 (0f, BannerYPos, 1f); 		
    	
    	_bannerMessageObject = messageSprite;

		Sequence sequence = DOTween.Sequence();
   	
		sequence.Append(
					      	messageSprite.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 2f)
                     .SetEase(Ease.OutElastic)
                 );
                 
		// The timeline is a 2 s scale-in, the hold, then the fade-out callback joined with a 1 s
		// shrink, so a duration of 3 gives about 6 s in all.
		sequence.AppendInterval(displayDuration);
		
		sequence.AppendCallback(()=>{
															Charset.AnimateAlpha(messageSprite, 0f, 1f);
														});

		sequence.Join(
					      	messageSprite.transform.DOScale(new Vector3(0.75f, 0.75f, 0.75f), 1f)
                 ).SetEase(Ease.Linear);
		
		sequence.OnComplete(()=>{
															ClearBannerMessage();
														});       
                           
		_animationSequence = sequence;

		if (MessageFrame != null)
	   {
	   	MessageFrame.SetActive(true);
			// Hides the frame at displayDuration + 2.5 s, for example 5.5 s for a 3 s hold.
			DOVirtual.DelayedCall(displayDuration + 2.5f, ()=>{
																		MessageFrame.SetActive(false);
																	});
	   }																
   }

	private void ClearBannerMessage ()
	{
		if(_animationSequence != null)
   	{
   		_animationSequence.Kill();
   	}

		if (_bannerMessageObject != null)
		{
			Destroy(_bannerMessageObject);
			_bannerMessageObject = null;
		}
	}
}
