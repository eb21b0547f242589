/*
 * Stores the animation list of a character model and reads or writes it through the shared encode
 * and decode coder. CharacterModelInfo holds several AniInfo entries and looks them up by either
 * of their names. Each AniInfo holds its timeline events. On encode, each event is written as its
 * type tag and then its fields. On decode, the tag is read first so the matching event subclass
 * can be created before its fields are filled.
 */
using UnityEngine;
using System.Collections.Generic;

using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

[System.Serializable]
public class AniInfo : Serializer
{
	public string					m_strAniName; 
	public string					m_strAniPlayName; 

	public int						m_AniState = 0;
	public float					m_fBlendTime;
	public bool						m_bBlend = false;
	public bool						m_bLoop = false;

	public List<AniEventInfo>		m_listAniEvent = new List<AniEventInfo>();

	static Dictionary<string, int>	g_dictEventType;

	public AniInfo()
	{

	}

	/// <summary>
	/// Maps an animation event name to the event class that holds its data; a name not listed here
	/// returns null.
	/// </summary>
	static public AniEventInfo CreateAniEventInfo(string strEventName)
	{
		switch (strEventName)
		{
			case "OnEvent_AttackHit":
				{
					return new AniEvent_AttackHit();
				}
			case "OnEvent_ShowEffect":
				{
					return new AniEvent_Effect();
				}
			case "OnEvent_HideEffect":
				{
					return new AniEvent_String();
				}
			case "OnEvent_RuneEffect":
				{
					return new AniEvent_Effect();
				}
			case "OnEvent_AttackHit_Start":
				{
					return new AniEventInfo();
				}
			case "OnEvent_AttackHit_End":
				{
					return new AniEventInfo();
				}
			case "OnEvent_CameraShakking":
				{
					return new AniEvent_String();
				}
			case "OnEvent_SoundPlay":
				{
					return new AniEvent_String();
				}
			case "OnEvent_SoundStop":
				{
					return new AniEvent_String();
				}
			case "OnEvent_StartHide":
				{
					return new AniEventInfo();
				}
			case "OnEvent_EndHide":
				{
					return new AniEventInfo();
				}
			case "OnEvent_Dash_Start":
				{
					return new AniEventInfo();
				}
			case "OnEvent_AttackTrail":
				{
					return new AniEvent_PosDir();
				}
		}

		return null;
	}

	/// <summary>
	/// Used while decoding to turn a type tag back into an empty event of the matching class.
	/// </summary>
	AniEventInfo CreateAniEventInfo(AniEventInfoType eType)
	{
		switch (eType)
		{
			case AniEventInfoType.ATIT_Base:
				{
					return new AniEventInfo();
				}
			case AniEventInfoType.ATIT_String:
				{
					return new AniEvent_String();
				}
			case AniEventInfoType.ATIT_Effect:
				{
					return new AniEvent_Effect();
				}
			case AniEventInfoType.ATIT_AttackHit:
				{
					return new AniEvent_AttackHit();
				}
			case AniEventInfoType.ATIT_PosDir:
				{
					return new AniEvent_PosDir();
				}
			default:
				break;
		}

		return null;
	}

	public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
	{
		coder.EncodeDecode(eEncodeDecode, ref m_strAniName);
		coder.EncodeDecode(eEncodeDecode, ref m_strAniPlayName);

		coder.EncodeDecode(eEncodeDecode, ref m_AniState); 
		coder.EncodeDecode(eEncodeDecode, ref m_fBlendTime);
		coder.EncodeDecode(eEncodeDecode, ref m_bBlend);
		coder.EncodeDecode(eEncodeDecode, ref m_bLoop);

		// The list count is written before the events, so decoding knows how many tag and body
		// pairs follow.
		if (eEncodeDecode == ENCODEDECODE.Encode)
		{
			int nAniEventCount = m_listAniEvent.Count;
			coder.EncodeDecode(eEncodeDecode, ref nAniEventCount);

			for (int i = 0; i < nAniEventCount; ++i)
			{
				AniEventInfoType eType = m_listAniEvent[i].GetAniEventInfoType();
				// The type tag must come before the event's fields, because the decode branch
				// needs it to pick the class.
				coder.EncodeDecodeEnum(eEncodeDecode, ref eType);

				m_listAniEvent[i].EncodeDecode(eEncodeDecode, coder);
			}
		}
		else
		{
			int nAniEventCount = 0;
			coder.EncodeDecode(eEncodeDecode, ref nAniEventCount);

			for (int i = 0; i < nAniEventCount; ++i)
			{
				AniEventInfoType eType = AniEventInfoType.ATIT_Base;
				// The tag is read into a base default and then overwritten by the decoded value.
				coder.EncodeDecodeEnum(eEncodeDecode, ref eType);

				var newAniEventInfo = CreateAniEventInfo(eType);
				if (newAniEventInfo == null)
				{
					continue;
				}

				newAniEventInfo.EncodeDecode(eEncodeDecode, coder);

				// Decoded events are appended without clearing the list, so decoding into a used
				// object adds to its old events.
				m_listAniEvent.Add(newAniEventInfo);
			}
		}

		return !coder.HasError();
	}
}

[System.Serializable]
public class CharacterModelInfo : Serializer
{
	public	string					m_strModelName;
	public	List<AniInfo>			m_listAniInfo = new List<AniInfo>();

	public	float					m_fMoveColRoundRate = 0.0f;

	public CharacterModelInfo()
	{

	}

	public void Init(string strModelName)
	{
		m_strModelName = strModelName;
	}

	public AniInfo GetAniInfo(string aniName)
	{
		int nCount = m_listAniInfo.Count;
		for (int i = 0; i < nCount; ++i)
		{
			AniInfo aniInfo = m_listAniInfo[i];

			// Either name matches, and the first match wins.
			if (aniInfo.m_strAniName == aniName || aniInfo.m_strAniPlayName == aniName)
			{
				return aniInfo;
			}
		}

		return null;
	}

	public void AddAniInfo(AniInfo AddInfo)
	{
		// The duplicate check uses GetAniInfo, so an entry is also refused when its m_strAniName
		// equals the play name of an entry already stored.
		AniInfo aniInfo = GetAniInfo(AddInfo.m_strAniName);
		if (aniInfo != null)
		{
			return;
		}

		m_listAniInfo.Add(AddInfo);
	}

	public void ClearAniInfo()
	{
		m_listAniInfo.Clear();
	}

	public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
	{
		coder.EncodeDecode(eEncodeDecode, ref m_strModelName);
		coder.EncodeDecode(eEncodeDecode, ref m_fMoveColRoundRate);

		if (eEncodeDecode == ENCODEDECODE.Encode)
		{
			int nAniInfoCount = m_listAniInfo.Count;
			coder.EncodeDecode(eEncodeDecode, ref nAniInfoCount);

			for (int i = 0; i < nAniInfoCount; ++i)
			{
				m_listAniInfo[i].EncodeDecode(eEncodeDecode, coder);
			}
		}
		else
		{
			int nAniInfoCount = 0;
			coder.EncodeDecode(eEncodeDecode, ref nAniInfoCount);

			// As with events, decoded animations are appended to any already in the list.
			for (int i = 0; i < nAniInfoCount; ++i)
			{
				AniInfo info = new AniInfo();
				info.EncodeDecode(eEncodeDecode, coder);

				m_listAniInfo.Add(info);
			}
		}

		return !coder.HasError();
	}
}
