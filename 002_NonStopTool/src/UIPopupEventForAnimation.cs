/*
 * Relays open-complete and close-complete calls to listeners in public fields; an unset listener
 * makes the call do nothing.
 */
using UnityEngine;

public class UIPopupEventForAnimation : MonoBehaviour
{
	public NonStopEventListener OnOpenAnimationCompleteEvent;

	public NonStopEventListener OnCloseAnimationCompleteEvent;

	public void OnOpenAnimationComplete()
	{
		if (this.OnOpenAnimationCompleteEvent != null)
		{
			this.OnOpenAnimationCompleteEvent();
		}
	}

	public void OnCloseAnimationComplete()
	{
		if (this.OnCloseAnimationCompleteEvent != null)
		{
			this.OnCloseAnimationCompleteEvent();
		}
	}
}
