// Stands in for NGUI's tweens (UITweener, TweenAlpha): after delay the factor runs over duration on
// game or unscaled time, is applied each frame, and onFinished runs at the end.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDelayLeft;
	Direction mDirection = Direction.Forward;

	protected abstract void OnUpdate(float factor);

	void Start()
	{
		mDelayLeft = delay;
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			return;
		}

		mFactor = Mathf.Clamp01(mFactor + (int)mDirection * (duration > 0f ? delta / duration : 1f));
		OnUpdate(mFactor);

		if (mDirection == Direction.Forward ? mFactor >= 1f : mFactor <= 0f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	void Play(bool forward)
	{
		mDirection = forward ? Direction.Forward : Direction.Reverse;
		mDelayLeft = delay;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// Fades the widget or panel on this object.
	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
			rect.alpha = Mathf.Lerp(from, to, factor);
	}
}
