/*
 * Adds a byte slot index to the learned-skill record, stored under "SlotIndex".
 */
using Newtonsoft.Json.Linq;

public class CSkillSlotInfo : CSkillLearnInfo
{
    public byte m_bySlotIndex = 0;

    protected override JObject JsonEncode()
    {
        base.JsonEncode();

        m_JsonObject.Add("SlotIndex", m_bySlotIndex);

        return m_JsonObject;
    }

    protected override bool JsonDecode(string str)
    {
        if(base.JsonDecode(str) == false)
        {
            return false;
        }

        // Runs only after the base decode succeeds, so a failed base decode leaves the slot index
        // unchanged.
        GetJsonObejctValue("SlotIndex", ref m_bySlotIndex);

        return true;
    }
}
