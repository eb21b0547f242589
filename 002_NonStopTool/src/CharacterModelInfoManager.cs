using System.Collections.Generic;

/// <summary>
/// 캐릭터 모델 정보를 불러와 들고 있는 매니저
/// </summary>
public class CharacterModelInfoManager
{
	private List<CharacterModelInfo> m_LoadedClientCharacter = new List<CharacterModelInfo>();
	
	private CharacterModelInfo InfoLoad(string strModelName)
	{
		// The path is built in a shared StringBuilder, so the string must be taken before anything
		// else uses it. For example, "Hero" gives "Info/Character/Hero_ModelInfo".
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append("Info/Character/");
		GlobalFuntion.strLocal.Append(strModelName);
		GlobalFuntion.strLocal.Append("_ModelInfo");
		
		byte[] binary = SerializerLib.Load(GlobalFuntion.strLocal.ToString());
		CharacterModelInfo info = new CharacterModelInfo();
		SerializerLib.LoadToBinary(info, binary, true);
		
		// info was just created with new, so this check always passes and a failed load is still
		// cached.
		if(info != null)
		{	
			m_LoadedClientCharacter.Add(info);
		}
		
		return info;
	}
	
	/// <summary>
	/// 캐릭터 모델 이름에 대한 캐릭터 모델 정보를 얻는다.
	/// </summary>
	/// <param name="strModelName"> 캐릭터 모델 이름 </param>
	/// <returns> 캐릭터 모델 정보 (클래스) </returns>
	public CharacterModelInfo GetClientCharacter(string strModelName)
	{
		int nCount = m_LoadedClientCharacter.Count;
		for (int i = 0; i < nCount; ++i)
		{
			CharacterModelInfo info = m_LoadedClientCharacter[i];
			// Cached entries are found by their stored model name; a name that differs from the
			// requested one means the file is loaded again on each call.
			if (info.m_strModelName == strModelName)
			{
				return info;
			}
		}
		
		return InfoLoad(strModelName);
	}
}
