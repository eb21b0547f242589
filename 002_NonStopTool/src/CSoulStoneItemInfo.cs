/*
 * Soul stone item that reports IIT_SoulStone as its type and adds last and next spawn times to the
 * fields that CItemBaseInfo writes and reads.
 */
using Newtonsoft.Json.Linq;
using System;
using AvoEx;

public class CSoulStoneItemInfo : CItemBaseInfo
{
    public DateTime     m_lastSpawnDateTime;
    public DateTime     m_nextSpawnDateTime;

    public CSoulStoneItemInfo()
    {

    }

    public override ItemInfoType GetItemInfoType()
    {
        return ItemInfoType.IIT_SoulStone;
    }

    public override JObject JsonItemEncode(ItemInfoType itemType)
    {
        // The base fills m_JsonObject for the item first, and the two spawn times are added to
        // that same object.
        base.JsonItemEncode(itemType);

        m_JsonObject.Add("lastSpawnDateTime", m_lastSpawnDateTime);
        m_JsonObject.Add("nextSpawnDateTime", m_nextSpawnDateTime);
        return m_JsonObject;
    }

    protected override bool JsonDecode(string str)
    {
        if (false == base.JsonDecode(str))
            return false;

        GetJsonObejctValue("lastSpawnDateTime", ref m_lastSpawnDateTime);
        GetJsonObejctValue("nextSpawnDateTime", ref m_nextSpawnDateTime);
        return true;
    }
}
