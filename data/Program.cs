// Remakes the data files the game loads from Assets/_NonStop/Resources, from the readable sources
// beside this file, with the project's own writers: TemplateData.json through rtDataMethod.Alloc,
// AppendLinkData and SaveToBinary; the build data version, the map tool's level files
// (Assets/_Tool/ToolResource/Info/LevelDesign/*.xml) and ModelInfo.json (with the character tool's
// copy) through SerializerLib.
// Run from the repository's root: dotnet run --project data
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using nonstopCommon.Data.Engine;

static class MakeData
{
    const string RESOURCES = "Assets/_NonStop/Resources/";
    const string LEVEL_DESIGN = "Assets/_Tool/ToolResource/Info/LevelDesign";
    // Template and language versions 0, as a new install has, so the bundled files are read.
    const string BUILD_DATA_VERSION = "a.01.001.000.0000";

    static void Main()
    {
        theManagerData.Instance.Init(new rtDataMethod());
        rtDataMethod method = theManagerData.Method;
        JObject tables = JObject.Parse(File.ReadAllText("data/TemplateData.json"));

        // A record is {"Index": n, "m_field": value, ..., "linkName": ["Table:Index", ...]}; links
        // are appended once every record exists.
        foreach (JProperty table in tables.Properties())
            foreach (JObject row in table.Value)
                Fill(method, Alloc(method, table.Name, (int)row["Index"]), row, false);
        foreach (JProperty table in tables.Properties())
            foreach (JObject row in table.Value)
                Fill(method, method.GetData(Table(table.Name), (int)row["Index"]), row, true);

        method.SaveToBinary(RESOURCES + theManagerData.DefaultFileName + ".bytes");

        TemplateDataVersion version = new TemplateDataVersion();
        version.m_strVersion = BUILD_DATA_VERSION;
        SerializerLib.SaveToBinary(RESOURCES + NonStopDataManager.strBuildDataVersionName + ".bytes", version, true);

        // A stage names its level by the tool's file name, which the game finds as
        // Info/LevelDesign/<name>.bytes.
        foreach (string strFile in Directory.GetFiles(LEVEL_DESIGN, "*.xml"))
            using (FileStream stream = File.OpenRead(strFile))
                SerializerLib.SaveToBinary(RESOURCES + "Info/LevelDesign/" + Path.GetFileName(strFile) + ".bytes",
                    (StageLevelInfo)new XmlSerializer(typeof(StageLevelInfo)).Deserialize(stream), true);

        // A model is {"name": [animation, ...]}; each event gets the class its name calls for.
        foreach (JProperty model in JObject.Parse(File.ReadAllText("data/ModelInfo.json")).Properties())
        {
            CharacterModelInfo info = new CharacterModelInfo();
            info.Init(model.Name);
            foreach (JObject ani in model.Value)
            {
                JToken events = ani["m_listAniEvent"];
                ani.Remove("m_listAniEvent");
                AniInfo aniInfo = ani.ToObject<AniInfo>();
                // The Animator reports a state by the hash of its path on the base layer.
                aniInfo.m_AniState = UnityEngine.Animator.StringToHash("Base Layer." + aniInfo.m_strAniPlayName);
                foreach (JObject ev in events ?? new JArray())
                {
                    AniEventInfo eventInfo = AniInfo.CreateAniEventInfo((string)ev["m_strEventName"]);
                    Newtonsoft.Json.JsonSerializer.CreateDefault().Populate(ev.CreateReader(), eventInfo);
                    aniInfo.m_listAniEvent.Add(eventInfo);
                }
                info.m_listAniInfo.Add(aniInfo);
            }
            SerializerLib.SaveToBinary(RESOURCES + "Info/Character/" + model.Name + "_ModelInfo.bytes", info, true);
            // The character tool's own copy, so the tool opens the shipped events.
            SerializerLib.SaveToBinary(NonStopTool.CharacterToolInfoLoadSave.GetModelInfoPathForTool() + model.Name + "_ModelInfo.bytes", info);
        }
    }

    static rtDataEnum.TABLE Table(string strName)
    {
        return (rtDataEnum.TABLE)Enum.Parse(typeof(rtDataEnum.TABLE), strName);
    }

    static rtData Alloc(rtDataMethod method, string strTable, int nIndex)
    {
        rtDataEnum.Error error;
        rtData data = method.Alloc(Table(strTable), nIndex, out error);
        if (data == null)
            throw new Exception(string.Format("{0} {1}: {2}", strTable, nIndex, error));
        return data;
    }

    static void Fill(rtDataMethod method, rtData data, JObject row, bool bLinks)
    {
        foreach (JProperty field in row.Properties())
        {
            if (field.Name == "Index" || field.Name.StartsWith("link") != bLinks)
                continue;
            if (bLinks)
            {
                foreach (string strTarget in field.Value)
                {
                    string[] target = strTarget.Split(':');
                    rtData linked = method.GetData(Table(target[0]), int.Parse(target[1]));
                    rtDataEnum.Error error = linked == null ? rtDataEnum.Error.InputDataIsNull : data.AppendLinkData(field.Name, linked);
                    if (error != rtDataEnum.Error.Success)
                        throw new Exception(string.Format("{0} {1} {2} {3}: {4}", data.Table, data.Index, field.Name, strTarget, error));
                }
                continue;
            }
            FieldInfo info = data.GetType().GetField(field.Name);
            if (info == null)
                throw new Exception(string.Format("{0} has no field {1}", data.GetType().Name, field.Name));
            info.SetValue(data, field.Value.ToObject(info.FieldType));
        }
    }
}
