/*
 * Turns an object's data into a Json string and back through Newtonsoft's JObject. StartJsonEncode
 * resets the shared m_JsonObject, then runs the virtual JsonEncode for subclasses to fill, and
 * GetJsonString serializes the result. StartJsonDecode runs the virtual JsonDecode, which replaces
 * m_JsonObject with the parsed object; the GetJsonObejctValue overloads and GetJsonArrayValue then
 * read keys from it. The StageClear and AbilityInfo helpers map two structs to and from any
 * JObject under fixed keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using nonstopCommon;
using AvoEx;
using AvoEx.EncryptType;

// Json 직렬화 기반 클래스 : 하위 클래스는 JsonEncode에서 m_JsonObject를 채우고, JsonDecode에서 base 호출 후 값을 읽는다.
// 중첩 정보는 자신의 JObject(StartJsonEncode)로 들어가고, 배열 원소는 ToString()한 문자열로 다시 디코드된다.
public class SerializerJson
{
    /// <summary>
    /// Both directions share this field, and a decode replaces it wholesale, so keys written by an
    /// earlier encode are gone afterwards.
    /// </summary>
    protected JObject   m_JsonObject = new JObject();
    protected JArray    m_TempJsonArray = new JArray();
    protected JObject   m_TempJsonInfo = new JObject();

    // 매번 새 객체로 시작하므로 여러 번 저장해도 값이 쌓이지 않는다.
    public JObject StartJsonEncode()
    {
        m_JsonObject = new JObject();
        m_TempJsonArray = new JArray();
        return JsonEncode();
    }

    public bool StartJsonDecode(string str)
    {
        return JsonDecode(str);
    }

    public string GetJsonString()
    {
        // Formatting.None writes one line with no spaces, e.g. {"nStageIndex":3,"byStarCount":2}.
        return m_JsonObject.ToString(Formatting.None);
    }

    protected virtual JObject JsonEncode()
    {
        return m_JsonObject;
    }

    // 빈 문자열이면 false, Json이 아니면 예외.
    protected virtual bool JsonDecode(string str)
    {
        if (string.IsNullOrEmpty(str))
            return false;

        m_JsonObject = JObject.Parse(str);
        return true;
    }

    protected JArray GetNextJsonArray()
    {
        return new JArray();
    }

    protected JObject GetNextJsonInfo()
    {
        return new JObject();
    }

    // 문자열은 그대로, 객체/배열은 Json 문자열로. 키가 없으면 string.Empty.
    protected string GetJsonObejctValue(string strKey)
    {
        JToken token = m_JsonObject.GetValue(strKey);
        return token == null ? string.Empty : token.ToString();
    }

    // 키가 없으면 값을 바꾸지 않고 false.
    protected bool GetJsonObejctValue<T>(string strKey, ref T value)
    {
        JToken token = m_JsonObject.GetValue(strKey);
        if (token == null)
            return false;

        // Only a missing key returns false; a token that cannot convert to T makes ToObject throw
        // instead.
        value = token.ToObject<T>();
        return true;
    }

    protected void GetJsonObejctValue(string strKey, ref EncInt value)
    {
        // value is assigned only when the key exists, through an implicit conversion from int, so
        // a missing key leaves the caller's value as it was.
        int n = 0;
        if (GetJsonObejctValue(strKey, ref n))
            value = n;
    }

    protected void GetJsonObejctValue(string strKey, ref EncBool value)
    {
        bool b = false;
        if (GetJsonObejctValue(strKey, ref b))
            value = b;
    }

    protected void GetJsonObejctValue(string strKey, ref EncDouble value)
    {
        double d = 0;
        if (GetJsonObejctValue(strKey, ref d))
            value = d;
    }

    protected JArray GetJsonArrayValue(string strKey)
    {
        // The as cast gives null both for a missing key and for a key holding something other than
        // an array.
        return m_JsonObject.GetValue(strKey) as JArray;
    }

    protected void JsonEncode_StageClear(JObject jsonInfo, stStageClear info)
    {
        jsonInfo.Add("nStageIndex", info.m_nStageIndex);
        jsonInfo.Add("byStarCount", info.m_byStarCount);
    }

    protected stStageClear JsonDecode_StageClear(JObject jsonInfo)
    {
        stStageClear info;
        info.m_nStageIndex = jsonInfo.Value<int>("nStageIndex");
        info.m_byStarCount = jsonInfo.Value<byte>("byStarCount");
        return info;
    }

    protected void JsonEncode_AbilityInfo(JObject jsonInfo, stAbilityInfo info)
    {
        // The enum goes in as its byte number and is cast back on decode, so the Json holds a
        // number rather than the member's name.
        jsonInfo.Add("eAbilityType", (byte)info.m_eAbilityType);
        jsonInfo.Add("fValue", info.m_fValue);
    }

    protected stAbilityInfo JsonDecode_AbilityInfo(JObject jsonInfo)
    {
        stAbilityInfo info;
        info.m_eAbilityType = (CommDefine.AbilityType)jsonInfo.Value<byte>("eAbilityType");
        info.m_fValue = jsonInfo.Value<float>("fValue");
        return info;
    }
}
