/*
 * Holds one current stage level table for the singleton. Callers either hand over a ready-made
 * table or have one loaded by name: the resource manager returns a text asset, and its bytes are
 * deserialized into a new table.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;

/// <summary>
/// 스테이지 레벨 정보 테이블 매니저 data, code에서 사용.
/// </summary>
public class LevelInfoManager : Singleton<LevelInfoManager>
{
	private StageLevelInfo m_LevelInfo;

    //-----------------------------------------------------------------
    //--- 함수
    //-----------------------------------------------------------------
    public LevelInfoManager()
    {	
    }

	public StageLevelInfo GetLevelInfo()
	{
		return m_LevelInfo;
	}

	public void ChangeLevelInfo(StageLevelInfo info)
	{
		m_LevelInfo = info;
	}

	public void ChangeLevelInfo(string strFileName)
	{
		// Cleared first, so a failed lookup leaves GetLevelInfo returning null rather than the
		// previous stage's table.
		m_LevelInfo = null;

		TextAsset asset = UnitySingleton<ResourceManager>.Instance.GetInfo(strFileName);

		if(asset != null)
		{
			m_LevelInfo = new StageLevelInfo();
			SerializerLib.LoadToBinary(m_LevelInfo, asset.bytes, true);
		}
		else
		{
			Debug.LogError(string.Format("[LevelInfoManager] ChangeLevelInfo failed - MonsterDeploy(\"{0}\") file is NULL.", strFileName));
		}
	}
}
