/*
 * Describes the events placed on an animation timeline, each a subtype that adds its own fields to
 * the base time, name and flags. EncodeDecode reads or writes every field through the same coder
 * in one fixed order, so encode and decode stay in step. Each subclass first runs the base
 * encoding and then appends its own fields. GetAniEventInfoType gives the tag that AniInfo writes
 * before each event, so decoding can rebuild the right subclass.
 */
using UnityEngine;

using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

[System.Serializable]
public class AniEventInfo : Serializer
{
	public float				m_fEventTimeScale = 0.0f;
	public string				m_strEventName;
	public bool					m_bForceExcute = false;
	public bool					m_bDelChange = false;
	public int					m_nLayerForTool = 0;

	public AniEventInfo()
	{

	}

	/// <summary>
	/// Each subclass returns its own tag; a subclass that kept this value would be decoded as a
	/// plain AniEventInfo and lose its fields.
	/// </summary>
	public virtual AniEventInfoType GetAniEventInfoType()
	{
		return AniEventInfoType.ATIT_Base;
	}

	/// <summary>
	/// The field order is the stream format; a field that is added, removed or reordered must
	/// change in both directions at once, and older data no longer lines up.
	/// </summary>
	public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
	{
		coder.EncodeDecode(eEncodeDecode, ref m_fEventTimeScale);
		coder.EncodeDecode(eEncodeDecode, ref m_strEventName);
		coder.EncodeDecode(eEncodeDecode, ref m_bForceExcute);
		coder.EncodeDecode(eEncodeDecode, ref m_bDelChange);
		coder.EncodeDecode(eEncodeDecode, ref m_nLayerForTool);

		// Reports whether the coder has met an error at any point, not only in these fields.
		return !coder.HasError();
	}
}

[System.Serializable]
public class AniEvent_String : AniEventInfo
{
	public		string		m_strValue;

	public AniEvent_String()
	{

	}

	public override AniEventInfoType GetAniEventInfoType()
	{
		return AniEventInfoType.ATIT_String;
	}

	public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
	{
		// The base return value is ignored; the coder's error state is checked once at the end.
		base.EncodeDecode(eEncodeDecode, coder);

		coder.EncodeDecode(eEncodeDecode, ref m_strValue);

		return !coder.HasError();
	}
}

[System.Serializable]
public class AniEvent_Effect : AniEventInfo
{
	public	string		m_strEffectName;
	public	string		m_strBoneName;
	public	bool		m_bFollow = false;

	public AniEvent_Effect()
	{

	}

	public override AniEventInfoType GetAniEventInfoType()
	{
		return AniEventInfoType.ATIT_Effect;
	}

	public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
	{
		base.EncodeDecode(eEncodeDecode, coder);

		coder.EncodeDecode(eEncodeDecode, ref m_strEffectName);
		coder.EncodeDecode(eEncodeDecode, ref m_strBoneName);
		coder.EncodeDecode(eEncodeDecode, ref m_bFollow);

		return !coder.HasError();
	}
}

/// <summary>
/// Inherits from the position and direction event, so its stream holds the base fields, then the
/// six offset floats, then the effect and bone names.
/// </summary>
[System.Serializable]
public class AniEvent_AttackHit : AniEvent_PosDir
{
	public string m_strEffectName;
	public string m_strBoneName;

	public AniEvent_AttackHit()
	{

	}

	public override AniEventInfoType GetAniEventInfoType()
	{
		return AniEventInfoType.ATIT_AttackHit;
	}

	public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
	{
		base.EncodeDecode(eEncodeDecode, coder);

		coder.EncodeDecode(eEncodeDecode, ref m_strEffectName);
		coder.EncodeDecode(eEncodeDecode, ref m_strBoneName);

		return !coder.HasError();
	}
}

[System.Serializable]
public class AniEvent_PosDir : AniEventInfo
{
	public		float		m_vOffsetPosX = 0.0f;
	public		float		m_vOffsetPosY = 0.0f;
	public		float		m_vOffsetPosZ = 0.0f;

	public		float		m_vOffsetDirX = 0.0f;
	public		float		m_vOffsetDirY = 0.0f;
	public		float		m_vOffsetDirZ = 0.0f;

	public AniEvent_PosDir()
	{

	}

	public override AniEventInfoType GetAniEventInfoType()
	{
		return AniEventInfoType.ATIT_PosDir;
	}

	public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
	{
		base.EncodeDecode(eEncodeDecode, coder);

		coder.EncodeDecode(eEncodeDecode, ref m_vOffsetPosX);
		coder.EncodeDecode(eEncodeDecode, ref m_vOffsetPosY);
		coder.EncodeDecode(eEncodeDecode, ref m_vOffsetPosZ);

		coder.EncodeDecode(eEncodeDecode, ref m_vOffsetDirX);
		coder.EncodeDecode(eEncodeDecode, ref m_vOffsetDirY);
		coder.EncodeDecode(eEncodeDecode, ref m_vOffsetDirZ);

		return !coder.HasError();
	}
}
