// Remakes the data files the game loads from Assets/_NonStop/Resources, from the readable sources
// beside this file, with the project's own writers: TemplateData.json through rtDataMethod.Alloc,
// AppendLinkData and SaveToBinary. Run from the repository's root: dotnet run --project data
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using nonstopCommon.Data.Engine;

static class MakeData
{
    const string RESOURCES = "Assets/_NonStop/Resources/";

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
