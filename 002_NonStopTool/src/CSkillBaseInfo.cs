/*
 * Writes a skill index and the chosen rune index to JSON and reads them back through
 * SerializerJson. Encode and decode use the same key strings, so renaming one side breaks round
 * trips.
 */
using Newtonsoft.Json.Linq;

public class CSkillBaseInfo : SerializerJson
{
    /// <summary>
    /// 스킬 인덱스
    /// </summary>
    public int m_nSkillIndex = 0;

    /// <summary>
    /// 선택된 룬 인덱스
    /// </summary>
    public int m_nSelectRuneIndex = 0;

    protected override JObject JsonEncode()
    {
        m_JsonObject.Add("m_nSkillIndex", m_nSkillIndex);
        m_JsonObject.Add("m_nSelectRuneIndex", m_nSelectRuneIndex);

        return m_JsonObject;
    }

    protected override bool JsonDecode(string str)
    {
        if(base.JsonDecode(str) == false)
        {
            return false;
        }

        GetJsonObejctValue("m_nSkillIndex", ref m_nSkillIndex);
        GetJsonObejctValue("m_nSelectRuneIndex", ref m_nSelectRuneIndex);

        return true;
    }
}
