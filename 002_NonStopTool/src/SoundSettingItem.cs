using UnityEngine;

//< @ 한 개의 효과음에 대한 세팅 정보를 저장하기 위한 클래스. 
/// <summary>
/// 한 개의 효과음에 대한 세팅 정보를 저장하기 위한 클래스.
/// </summary>
public class SoundSettingItem
{
	/// <summary>
	/// These defaults also drive IsDefault, so changing one changes which items count as default.
	/// </summary>
	private static float defaultVolume = 1.0f;
	private static float defaultPitch = 1.0f;
	private static int defaultPriority = 128;
	private static int defaultMaxOverlapCount = 3;

	public string m_SoundName = string.Empty;			//< @ 인스펙터의 파일명 입력.
	public float m_Volume = defaultVolume;
	public float m_Pitch = defaultPitch;
	public int m_Priority = defaultPriority;
	public int m_MaxOverlapCount = defaultMaxOverlapCount;
	
	//< @ 인스펙터상의 디폴트 수치와 다른지 체크.
	/// <summary>
	/// 인스펙터상의 디폴트 수치와 다른지 체크.
	/// </summary>
	public bool IsDefault()
	{
		if( m_Volume == defaultVolume && m_Pitch == defaultPitch && m_Priority == defaultPriority && m_MaxOverlapCount == defaultMaxOverlapCount )
		{
			return true;
		}
		return false;
	}
}
