/*
 * Adds the list of learned rune indices to the skill record, written as a JSON array after the
 * base fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class CSkillLearnInfo : CSkillBaseInfo
{
    /// <summary>
    /// 배운 스킬 룬 정보
    /// </summary>
    public List<int> m_listLearnRuneIndex = new List<int>();

    protected override JObject JsonEncode()
    {
        // Runs first so the skill and rune index keys are already in m_JsonObject when the array
        // is added.
        base.JsonEncode();

        for(int i = 0; i < m_listLearnRuneIndex.Count; ++i)
        {
            m_TempJsonArray.Add(m_listLearnRuneIndex[i]);
        }
        m_JsonObject.Add("listLearnRuneIndex", m_TempJsonArray);
        
        return m_JsonObject;
    }

    protected override bool JsonDecode(string str)
    {
        if(base.JsonDecode(str) == false)
        {
            return false;
        }

        // Cleared before refilling, so a repeated decode does not append duplicates. A missing key
        // leaves the list empty.
        m_listLearnRuneIndex.Clear();
        JArray jsonArray = GetJsonArrayValue("listLearnRuneIndex");
        if(jsonArray != null)
        {
            for(int i = 0; i < jsonArray.Count; ++i)
            {
                m_listLearnRuneIndex.Add(jsonArray[i].ToObject<int>());
            }
        }

        return true;
    }
}
