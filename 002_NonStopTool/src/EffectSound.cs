using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays effect sounds on a set of AudioSources on the owner, adding one when all are busy. A sound
/// already playing as many times as its setting's m_MaxOverlapCount is skipped. Voice lines share
/// one source, so a new line cuts the previous one.
/// </summary>
public class EffectSound
{
	private GameObject m_objOwner = null;

	private List<AudioSource> m_listSource = new List<AudioSource>();
	private AudioSource m_VoiceSource = null;

	private float m_fVolumeRate = 1f;
	private bool m_bActive = true;

	public void Init(GameObject owner)
	{
		m_objOwner = owner;
	}

	public void EffectSoundPlay(SoundSettingItem settingItem, AudioClip clip, bool bLoop, bool bVoice, bool bOneShot)
	{
		if( m_objOwner == null )
		{
			return;
		}

		if( clip == null )
		{
			clip = ResourceManager.Instance.GetAudioClip(settingItem.m_SoundName);
			if( clip == null )
			{
				return;
			}
		}

		AudioSource source = null;
		if( bVoice )
		{
			if( m_VoiceSource == null )
			{
				m_VoiceSource = AddSource();
			}
			source = m_VoiceSource;
		}
		else
		{
			if( GetPlayingCount(clip.name) >= settingItem.m_MaxOverlapCount )
			{
				return;
			}
			source = GetIdleSource();
		}

		source.clip = clip;
		// Volume is the setting times the rate, as for BGM.
		source.volume = settingItem.m_Volume * m_fVolumeRate;
		source.pitch = settingItem.m_Pitch;
		source.priority = settingItem.m_Priority;
		source.loop = bLoop;
		source.Play();
	}

	public void EffectSoundStop(string strName)
	{
		for( int i = 0; i < m_listSource.Count; ++i )
		{
			if( IsPlaying(m_listSource[i], strName) )
			{
				m_listSource[i].Stop();
			}
		}
	}

	public bool IsEffectSoundPlaying(string strName)
	{
		return GetPlayingCount(strName) > 0;
	}

	public void SetEffectSoundVolumeRate(float fSetVolumeRate)
	{
		m_fVolumeRate = fSetVolumeRate;
	}

	/// <summary>
	/// Turning effects off also stops what is playing, looping sounds included.
	/// </summary>
	public void SetEffectSoundPlayActive(bool bActive)
	{
		m_bActive = bActive;
		if( !bActive )
		{
			LogOut();
		}
	}

	public bool IsActive()
	{
		return m_bActive;
	}

	public void LogOut()
	{
		for( int i = 0; i < m_listSource.Count; ++i )
		{
			m_listSource[i].Stop();
		}
	}

	public void Destroy()
	{
		for( int i = 0; i < m_listSource.Count; ++i )
		{
			Object.Destroy(m_listSource[i]);
		}
		m_listSource.Clear();
		m_VoiceSource = null;
	}

	private AudioSource AddSource()
	{
		AudioSource source = m_objOwner.AddComponent<AudioSource>();
		source.playOnAwake = false;
		m_listSource.Add(source);
		return source;
	}

	private AudioSource GetIdleSource()
	{
		for( int i = 0; i < m_listSource.Count; ++i )
		{
			if( m_listSource[i] != m_VoiceSource && !m_listSource[i].isPlaying )
			{
				return m_listSource[i];
			}
		}
		return AddSource();
	}

	private int GetPlayingCount(string strName)
	{
		int nCount = 0;
		for( int i = 0; i < m_listSource.Count; ++i )
		{
			if( IsPlaying(m_listSource[i], strName) )
			{
				++nCount;
			}
		}
		return nCount;
	}

	private bool IsPlaying(AudioSource source, string strName)
	{
		return source.isPlaying && source.clip != null && source.clip.name == strName;
	}
}
