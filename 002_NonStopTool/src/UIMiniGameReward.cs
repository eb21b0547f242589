/*
 * A reward popup that ducks the background music. Opening fades the BGM rate from 1 to 0.2 over
 * 0.2s. When the open animation completes, it plays the success effect and win sound, waits for
 * the sound to end, and fades back to 1 over 0.5s. Closing sets the rate back to 1.
 */
using UnityEngine;
using System.Collections;

public class UIMiniGameReward : UIBaseReward 
{
	Fader m_faderVolume = new Fader();

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_MINIGAME_REWARD;
	}

	public override void Open()
	{	
		base.Open();

		StartCoroutine( BGMVolumeDown() );
	}

	protected override void OpenAnimationComplete()
	{
		EffectManager.AddEffectInPool( "FX_UI_minigame_Sucsess", transform );

		UnitySingleton<AudioManager>.Instance.SoundPlay( "FX_minigame_win" );
		StartCoroutine( BGMVolumeUp() );
	}

	protected override void CloseAnimationComplete()
	{
		base.CloseAnimationComplete();

		UnitySingleton<AudioManager>.Instance.SetBGMVolumeRate( 1 );
	}

	IEnumerator BGMVolumeDown()
	{
		m_faderVolume.Start( 1, 0.2f, 0.2f, TelrariaMath.EaseType.linear );
		while( m_faderVolume.IsDoing() )
		{
			// Unscaled time keeps the fade running even when time scale is 0.
			m_faderVolume.Update( Time.unscaledDeltaTime );
			UnitySingleton<AudioManager>.Instance.SetBGMVolumeRate( m_faderVolume.GetCurValue() );
			yield return null;
		}
	}

	IEnumerator BGMVolumeUp()
	{
		while( UnitySingleton<AudioManager>.Instance.IsSoundPlaying( "FX_minigame_win" ) )	// 사운드가 끝나기까지 대기
		{
			yield return null;
		}

		m_faderVolume.Start( 0.2f, 1, 0.5f, TelrariaMath.EaseType.linear );
		while( m_faderVolume.IsDoing() )
		{
			// If the popup closes mid-fade, full volume is restored and the fade stops.
			if( IsOpened() == false )
			{
				//	도중에 닫힐 경우
				UnitySingleton<AudioManager>.Instance.SetBGMVolumeRate( 1 );
				break;
			}

			m_faderVolume.Update( Time.unscaledDeltaTime );
			UnitySingleton<AudioManager>.Instance.SetBGMVolumeRate( m_faderVolume.GetCurValue() );
			yield return null;
		}
	}
}
