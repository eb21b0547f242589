/*
 * Plays background music through one AudioSource using a two-state machine. In BST_PLAY, any frame
 * in which the source is idle and not paused starts the queued clip, so a finished clip starts
 * again. In BST_END, the volume fades at a set speed, then the source stops and control returns to
 * BST_PLAY, which starts whatever clip is queued. Volume is the setting's volume times a global
 * rate.
 */
using UnityEngine;

public class BGMSound
{
	private GameObject m_objOwner = null;

	private AudioSource m_BGMSource=null;
	/// <summary>
	/// The queued clip, which is also the current one once it starts; null means the source is
	/// stopped instead of restarted.
	/// </summary>
	private AudioClip m_NextBGMClip = null;
	private SoundSettingItem m_NextSoundSettingItem;

	enum BGMSOUND_TYPE
	{
		BST_PLAY,
		BST_END,
	}

	/// <summary>
	/// Fade speed in volume units per second.
	/// </summary>
	private float		m_fEndBlandingSpeed = 0;
	private bool m_bPause = false;
	private BGMSOUND_TYPE  m_eCurStateType = BGMSOUND_TYPE.BST_PLAY;
	private float m_fVolumeRate = 1f;
	private bool m_bActive = true;

	public void Init(GameObject owner)
	{
		m_objOwner = owner;
		if( m_BGMSource == null )
		{
			m_BGMSource = m_objOwner.AddComponent<AudioSource>();
			m_BGMSource.playOnAwake = false;
		}
	}

	public void Update()
	{
		UpdatePlay();
		UpdateEnd();
	}


	private void UpdatePlay()
	{
		if( m_eCurStateType != BGMSOUND_TYPE.BST_PLAY )
		{
			return;
		}

		if( m_BGMSource == null || !m_BGMSource.isPlaying )
		{
			if( !m_bPause )
			{
				ChangeNextBGM();
			}
		}
	}

	private void UpdateEnd()
	{
		if( m_eCurStateType != BGMSOUND_TYPE.BST_END )
		{
			return;
		}
		
		// Example: volume 0.8 at speed 0.5 reaches 0 after about 1.6 s. A speed of 0 or less stops
		// the source on the next frame.
		if( m_fEndBlandingSpeed > 0f )
		{
			// The fade ends on the frame after volume reaches 0, or at once if the source has no
			// clip.
			if( m_BGMSource.clip == null || m_BGMSource.volume == 0f )
			{
				m_BGMSource.Stop();
				m_eCurStateType = BGMSOUND_TYPE.BST_PLAY;
				return;
			}

			float fVolume = m_BGMSource.volume;
			fVolume -= m_fEndBlandingSpeed * Time.deltaTime;
			if( fVolume <= 0 )
			{
				fVolume = 0;
			}
			m_BGMSource.volume = fVolume;
		}
		else
		{
			m_BGMSource.Stop();
			m_eCurStateType = BGMSOUND_TYPE.BST_PLAY;
		}
	}

	public void PlayBGMSound(SoundSettingItem settingItem, AudioClip bgmClip, float fEndBlendSpeed)
	{
		// The first clip starts with no fade, unless a fade-out is still running. A different clip
		// frees the old one and fades out first. The same clip again does nothing.
		if( m_NextBGMClip == null )
		{
			SetBGMSound(settingItem, bgmClip);
			if( m_eCurStateType != BGMSOUND_TYPE.BST_END )
			{
				m_eCurStateType = BGMSOUND_TYPE.BST_PLAY;
			}
		}
		else if( m_NextBGMClip != bgmClip )
		{
			ResourceManager.Instance.DelAudioClip(m_NextBGMClip.name);
			SetBGMSound(settingItem, bgmClip);

			EndBGMSound(fEndBlendSpeed);
		}
	}

	public void StopBGMSound(bool bFadeOut = false)
	{
		if( m_NextBGMClip != null )
		{
			ResourceManager.Instance.DelAudioClip(m_NextBGMClip.name);
		}
		m_NextBGMClip = null;
		
		if( m_BGMSource == null )
		{
			return;
		}

		if( bFadeOut )
		{
			// The fade speed of 1 empties full volume in one second; since nothing is queued,
			// ChangeNextBGM then keeps the source stopped.
			EndBGMSound(1);
		}
		else
		{
			m_BGMSource.Stop();
		}
	}

	private void SetBGMSound( SoundSettingItem settingItem, AudioClip bgmClip)
	{
		m_NextBGMClip = bgmClip;
		m_NextSoundSettingItem = settingItem;
	}

	private void EndBGMSound( float fEndBlendSpeed )
	{
		m_eCurStateType = BGMSOUND_TYPE.BST_END;
		m_fEndBlandingSpeed = fEndBlendSpeed;
	}

	private void ChangeNextBGM()
	{
		if( m_BGMSource == null )
		{
			return;
		}
		if( m_NextBGMClip != null )
		{
			// Also true when the same clip has finished, which restarts it from the beginning.
			if( m_BGMSource.clip != m_NextBGMClip || !m_BGMSource.isPlaying)
			{ 
				m_BGMSource.clip = m_NextBGMClip;
				m_BGMSource.volume = m_NextSoundSettingItem.m_Volume * m_fVolumeRate;
				m_BGMSource.pitch = m_NextSoundSettingItem.m_Pitch;
				m_BGMSource.priority = m_NextSoundSettingItem.m_Priority;
				m_BGMSource.Play();
			}
		}
		else
		{
			m_BGMSource.Stop();
		}
	}


	public void SetBGMSoundVolumeRate(float fSetVolumeRate)
	{

		// The rate is stored even without a source or setting, and ChangeNextBGM applies it when
		// it next starts a clip.
		m_fVolumeRate = fSetVolumeRate;

		if( m_BGMSource == null || m_NextSoundSettingItem == null)
			return;


		m_BGMSource.volume = m_NextSoundSettingItem.m_Volume * m_fVolumeRate;
	}

	public void SetBGMSoundPlayActive(bool bActive)
	{
		m_bActive = bActive;
	}


	public float GetBGMSoundVolumeRate()
	{
		return m_fVolumeRate;
	}

	public string GetCurBGMSoundName()
	{
		if( m_NextBGMClip != null )
		{
			return m_NextBGMClip.name;
		}
		return string.Empty;
	}

	public void LogOut()
	{
		m_NextBGMClip = null;
	}

	public void Play()
	{
		// Resuming starts the queued clip instead if the source still holds a different one.
		if (m_NextBGMClip != null  && m_BGMSource.clip != m_NextBGMClip)
		{
			ChangeNextBGM();
		}
		else
		{
			m_BGMSource.Play();
		}


		Debug.Log("플레이 함수");

		
		m_bPause = false;
	}

	public void Pause()
	{
		m_BGMSource.Pause();
		m_bPause = true;
	}

	public bool IsActive()
	{
		return m_bActive;
	}
}
