using AvoEx;
using AvoEx.EncryptType;
using Newtonsoft.Json.Linq;
using System;
using nonstopCommon;

/// <summary>
/// 아이템 정보 클래스 입니다.
/// </summary>
public class CItemBaseInfo : SerializerJson
{
    /// <summary>
    /// Guid
    /// </summary>
    public Int32 m_GUID = 0;

    /// <summary>
    /// 클라이언트 조작 방지용 UID
    /// </summary>
    public Int32 m_CUID = 0;
    
    /// <summary>
    /// 아이템 데이타 인덱스
    /// </summary>
    public Int32 m_nDataIndex = 0;

    /// <summary>
    /// 레벨
    /// </summary>
    public Int32 m_nLevel = 0;

    /// <summary>
    /// 아이템 개수
    /// </summary>
    public EncDouble m_dCount;
    
    public virtual ItemInfoType GetItemInfoType()
    {
        return ItemInfoType.IIT_Base;
    }

    /// <summary>
    /// 인자로 필요한 값들을 셋팅합니다.
    /// </summary>
    public void Init(Int32 nIndex, Int32 nLevel, Int32 nCount = 1)
    {
        m_GUID = 0;
        m_CUID = 0;

        m_nDataIndex = nIndex;
        m_nLevel = nLevel;
        // The count is kept as an EncDouble and converted from the int argument.
        m_dCount = nCount;
    }

    /// <summary>
    /// Json 출력용 함수 입니다. 아이템 타입을 넣어줘야 합니다.
    /// </summary>
    public virtual JObject JsonItemEncode(ItemInfoType itemType)
    {
        // base.JsonEncode() 하지마요!

        StartJsonEncode();

        // The type is written as its enum name. GetJsonItemType reads this key to decide which
        // item class should decode the text.
        m_JsonObject.Add("ItemType", itemType.ToString());
        m_JsonObject.Add("GUID", m_GUID);
        m_JsonObject.Add("CUID", m_CUID);
        m_JsonObject.Add("nDataIndex", m_nDataIndex);
        m_JsonObject.Add("nLevel", m_nLevel);
        // The count is written as a plain double, taken from the EncDouble with ToSystemType.
        m_JsonObject.Add("dCount", m_dCount.ToSystemType());
       
        return m_JsonObject;
    }

    protected override bool JsonDecode(string str)
    {
        if(base.JsonDecode(str) == false)
        {
            return false;
        }

        GetJsonObejctValue("GUID", ref m_GUID);
        GetJsonObejctValue("CUID", ref m_CUID);
        GetJsonObejctValue("nDataIndex", ref m_nDataIndex);
        GetJsonObejctValue("nLevel", ref m_nLevel);
        GetJsonObejctValue("dCount", ref m_dCount);

        return true;
    }

    /// <summary>
    /// Throws if the text is not valid JSON. Also throws if "ItemType" is missing or is not the
    /// name of an ItemInfoType value.
    /// </summary>
    public static ItemInfoType GetJsonItemType(string str)
    {
        JObject jsonObject = JObject.Parse(str);

        return (ItemInfoType)Enum.Parse(typeof(ItemInfoType), jsonObject.GetValue("ItemType").ToString());
    }
}
