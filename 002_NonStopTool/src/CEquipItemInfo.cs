/*
 * Extends the base item record with a list of sub abilities and carries that list through JSON.
 * Encoding first lets the base class write its own keys into m_JsonObject, then adds one encoded
 * object per sub ability under "listSubAbility". Decoding runs the base decode first, then
 * rebuilds the list from that key.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using nonstopCommon;

public class CEquipItemInfo : CItemBaseInfo
{
    /// <summary>
    /// 서브 능력치
    /// </summary>
    public List<stAbilityInfo> m_listSubAbility = new List<stAbilityInfo>();
    
    public override ItemInfoType GetItemInfoType()
    {
        return ItemInfoType.IIT_Equip;
    }

    public override JObject JsonItemEncode(ItemInfoType itemType)
    {
        // base.JsonEncode() 하지마요!
        base.JsonItemEncode(itemType);

        // Entries are written in list order, so decoding brings them back in the same order.
        for (int i = 0; i < m_listSubAbility.Count; ++i)
        {
            m_TempJsonInfo = GetNextJsonInfo();
            JsonEncode_AbilityInfo(m_TempJsonInfo, m_listSubAbility[i]);
            m_TempJsonArray.Add(m_TempJsonInfo);
        }

        m_JsonObject.Add("listSubAbility", m_TempJsonArray);

        return m_JsonObject;
    }

    protected override bool JsonDecode(string str)
    {
        if(base.JsonDecode(str) == false)
        {
            return false;
        }

        // The list is cleared before refilling, so decoding twice into the same object does not
        // duplicate entries. A missing "listSubAbility" key leaves the list empty.
        m_listSubAbility.Clear();
        JArray jsonArray = GetJsonArrayValue("listSubAbility");
        if(jsonArray != null)
        {
            for (int i = 0; i < jsonArray.Count; ++i)
            {
                // Each array element is turned back into text and parsed again, so every element
                // must be a JSON object.
                m_TempJsonInfo = JObject.Parse(jsonArray[i].ToString());
                m_listSubAbility.Add(JsonDecode_AbilityInfo(m_TempJsonInfo));
            }
        }

        return true;
    }
}
