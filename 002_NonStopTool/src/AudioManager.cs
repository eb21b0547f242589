/*
 * Singleton component that handles background music and effect sounds through one BGMSound and one
 * EffectSound. Start creates their audio sources on this GameObject, Update drives the BGM fades
 * and playback changes, and OnDestroy releases the effect sounds. Playback looks up a per-name
 * settings list for volume, pitch, priority and overlap count, and adds a default entry the first
 * time a name is requested. Animation events reach effect playback through OnEvent_SoundPlay and
 * OnEvent_SoundStop.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class AudioManager : UnitySingleton<AudioManager>
{
	/// <summary>
	/// Kept even while BGM playback is inactive, so SetBGMSoundPlayActive(true) can replay it and
	/// GetCurBGMName can still report it.
	/// </summary>
	private AudioClip m_bgmClip = null;            // 현재 BGM

	/// <summary>
	/// Null until the first load; entries are matched by exact, case-sensitive name.
	/// </summary>
	protected List<SoundSettingItem> m_listSoundSetting;
	
	BGMSound m_BGMSound = new BGMSound();
	EffectSound m_EffectSound = new EffectSound();

	public AudioManager()
	{
	}

	//-----------------------------------------
	void Awake()
	{
	}

	void OnDestroy()
	{
		m_EffectSound.Destroy();
	}

	void Start ()
	{
		// GetSoundSetting may already have loaded the presets before Start runs, so they are
		// loaded here only if still missing.
		if( m_listSoundSetting == null )
		{
			LoadSoundSettingFromBytes();
		}

		m_BGMSound.Init(this.gameObject);
		m_EffectSound.Init(this.gameObject);
	}
	
	public void Init()
	{
		
	}


	void Update()
	{
		m_BGMSound.Update();
	}

	/// <summary>
	/// Builds the preset table once; while the list exists, later calls return at once. Presets set
	/// only the overlap count, e.g. "FX_open_card" gets 12, and every other field keeps its
	/// SoundSettingItem default.
	/// </summary>
	public void LoadSoundSettingFromBytes()
	{
		if( m_listSoundSetting != null )
		{
			return;
		}
		m_listSoundSetting = new List<SoundSettingItem>();

		AddSoundSetting("FX_mon_critical_hit", 1);
		AddSoundSetting("FX_mon_normal_hit", 1);
		AddSoundSetting("FX_mon_knockout", 1);
		AddSoundSetting("FX_open_card", 12);

	}

	void AddSoundSetting(string strSoundName, int nOverCount)
	{
		SoundSettingItem setItem = new SoundSettingItem();
		setItem.m_MaxOverlapCount = nOverCount;
		setItem.m_SoundName = strSoundName;
		m_listSoundSetting.Add(setItem);
	}

	/// <summary>
	/// Linear search by name. On a miss, a default entry with that name is appended and returned,
	/// so repeated lookups of an unknown name return the same stored object.
	/// </summary>
	public SoundSettingItem GetSoundSetting(string soundName)
	{
		if( m_listSoundSetting == null )
		{
			LoadSoundSettingFromBytes();
		}

		int nCount = m_listSoundSetting.Count;
		for( int i = 0; i < nCount; ++i )
		{
			SoundSettingItem item = m_listSoundSetting[i];
			if( item.m_SoundName == soundName )
			{
				return item;
			}
		}

		SoundSettingItem addItem = new SoundSettingItem();
		addItem.m_SoundName = soundName;

		m_listSoundSetting.Add(addItem);
		return addItem;
	}

	/// <summary>
	/// A match is updated field by field, so references that callers already hold stay current;
	/// with no match, the passed object itself is stored.
	/// </summary>
	public void SetSoundSetting(SoundSettingItem setItem)
	{
		int nCount = m_listSoundSetting.Count;
		for( int i = 0; i < nCount; ++i )
		{
			SoundSettingItem item = m_listSoundSetting[i];
			if( item.m_SoundName == setItem.m_SoundName )
			{
				item.m_SoundName = setItem.m_SoundName;
				item.m_Volume = setItem.m_Volume;
				item.m_Pitch = setItem.m_Pitch;
				item.m_Priority = setItem.m_Priority;
				item.m_MaxOverlapCount = setItem.m_MaxOverlapCount;
				return;
			}
		}
		m_listSoundSetting.Add(setItem);
	}

	#region BGM Sound
	public void PlayBGM(string strBGMName, float fEndBlendSpeed = 0.5f)
	{
		AudioClip clip = ResourceManager.Instance.GetAudioClip(strBGMName);
		if( !PlayBGM(clip, fEndBlendSpeed) )
		{
			Debug.LogError("Do Not Exist Sound : " + strBGMName);
		}
	}

	/// <summary>
	/// Returns false only for a null clip. When BGM is inactive, the clip is only remembered and
	/// the call still counts as success.
	/// </summary>
	public bool PlayBGM(AudioClip bgmClip, float fEndBlendSpeed = 0.5f)
	{
		if( bgmClip == null )
		{
			return false;
		}

		m_bgmClip = bgmClip;

		if( !m_BGMSound.IsActive() )
		{
			return true;
		}

		SoundSettingItem setItem = GetSoundSetting(bgmClip.name);
		m_BGMSound.PlayBGMSound(setItem, bgmClip, fEndBlendSpeed);

		return true;
	}

	/// <summary>
	/// With bInitBGM the remembered clip is dropped, so a later SetBGMSoundPlayActive(true) has
	/// nothing to replay.
	/// </summary>
	public void StopBGM(bool bFadeOut = false, bool bInitBGM = false)
	{
		m_BGMSound.StopBGMSound(bFadeOut);
		if( bInitBGM )
		{
			m_bgmClip = null;
		}
	}

	public void SetBGMVolumeRate(float fSetVolumeRate)
	{
		m_BGMSound.SetBGMSoundVolumeRate(fSetVolumeRate);
	}

	public float GetBGMVolumeRate()
	{
		return m_BGMSound.GetBGMSoundVolumeRate();
	}

	/// <summary>
	/// Prefers the clip queued in BGMSound and falls back to the remembered clip when none is
	/// queued, e.g. while BGM playback is inactive.
	/// </summary>
	public string GetCurBGMName()
	{
		string strBGMName = m_BGMSound.GetCurBGMSoundName();
		if( strBGMName == string.Empty && m_bgmClip != null )
		{
			strBGMName = m_bgmClip.name;
		}
		return strBGMName;
	}

	public void PauseBGM(bool bPause)
	{
		if( bPause )
		{
			m_BGMSound.Pause();
		}
		else
		{
			m_BGMSound.Play();
		}
	}

	public void SetBGMSoundPlayActive(bool bActive)
	{
		// The flag is set first so that PlayBGM's IsActive check passes and the remembered clip is
		// queued again; turning playback off stops at once but keeps the clip.
		m_BGMSound.SetBGMSoundPlayActive(bActive);
		if( bActive )
		{
			PlayBGM(m_bgmClip);
		}
		else
		{
			StopBGM();
		}
	}

	#endregion

	#region Effect Sound

	public string CheckLanguageSound(string soundName)
	{
		return soundName;
	}

	/// <summary>
	/// Returns true on every path, including inactive effects and a missing name; the event must be
	/// an AniEvent_String or the cast throws.
	/// </summary>
	public bool OnEvent_SoundPlay(AniEventInfo eventInfo)
	{
		if( !m_EffectSound.IsActive())
		{
			return true;
		}

		AniEvent_String soundInfo = (AniEvent_String)eventInfo;

		bool bVoice = false;
		if( soundInfo.m_strValue == null )
		{
			Debug.LogError("Sound Event : Empty Sound Name");
			return true;
		}

		if( soundInfo.m_strValue.Length >= 3)
		{ 
			// voLib = Voice Libel Sound
			string strMark = soundInfo.m_strValue.Substring(0, 3);
			if( Regex.IsMatch(strMark, "VO_", RegexOptions.IgnoreCase))
			{
				bVoice = true;
			}
		}

		string strReUseSoundName = soundInfo.m_strValue;
		// IndexOf > 0 means a ';' at index 0 does not trigger a split. Example: "FX_a;FX_b" splits
		// into two names, and Random.Range(0, 2) on ints excludes the upper bound, so it picks
		// index 0 or 1.
		if( strReUseSoundName.IndexOf(";") > 0 )
		{
			List<string> listSound = new List<string>();
			TelrariaFuntion.ParsingStringSpit(listSound, soundInfo.m_strValue, ';');

			int nSelect = UnityEngine.Random.Range(0, listSound.Count);
			strReUseSoundName = listSound[nSelect];
		}

		SoundPlay(strReUseSoundName, bVoice);

		return true;
	}

	public bool OnEvent_SoundStop(AniEventInfo eventInfo)
	{
		AniEvent_String soundInfo = (AniEvent_String)eventInfo;
		SoundStop(soundInfo.m_strValue);
		return true;
	}

	public void SoundPlay(string strSoundName, bool bVoice = false, bool bLoop = false, bool bOneShot = false )
	{
		if( !m_EffectSound.IsActive())
		{
			return;
		}

		strSoundName = CheckLanguageSound(strSoundName);

		SoundSettingItem setItem = GetSoundSetting(strSoundName);
		// The clip is passed as null, so the sound is identified only by the setting item's name.
		m_EffectSound.EffectSoundPlay(setItem, null, bLoop, bVoice, bOneShot);
	}

	public void SoundPlay(AudioClip clip, bool bVoice = false, bool bLoop = false, bool bOneShot = false)
	{
		if( !m_EffectSound.IsActive() )
		{
			return;
		}

		// The clip's own name is overwritten with the value that CheckLanguageSound returns for
		// it.
		clip.name = CheckLanguageSound(clip.name);
		SoundSettingItem setItem = GetSoundSetting(clip.name);
		m_EffectSound.EffectSoundPlay(setItem, clip, bLoop, bVoice, bOneShot);
	}

	public void SoundStop(string strName)
	{
		m_EffectSound.EffectSoundStop(strName);
	}

	public bool IsSoundPlaying(string strName)
	{
		return m_EffectSound.IsEffectSoundPlaying(strName);
	}

	public void SetEffectVolumeRate(float fSetVolumeRate)
	{
		m_EffectSound.SetEffectSoundVolumeRate(fSetVolumeRate);
	}

	public void SetEffectSoundPlayActive(bool bActive)
	{
		m_EffectSound.SetEffectSoundPlayActive(bActive);
	}
	
	
	#endregion


	/// <summary>
	/// Clears the queued BGM, effect state and settings list.
	/// </summary>
	public void LogOut()
	{
		m_BGMSound.LogOut();
		m_EffectSound.LogOut();

		m_listSoundSetting.Clear();
	}

}
