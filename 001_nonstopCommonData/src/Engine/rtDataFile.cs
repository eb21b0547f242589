/*
 * Defines the fixed records of the template data file: header, body, prototype entry, link ship
 * and link anchor. Each has an EncodeDecode that reads or writes its fields through a shared
 * coder, depending on the direction flag. An attribute tags a record class with its table, and
 * helpers turn strings or integers into enum values. Because one method serves both directions,
 * the field order inside each EncodeDecode is the file layout, and reordering it breaks existing
 * files.
 */
using System;
using System.Linq;

namespace nonstopCommon.Data.Engine
{
    ///rtDataAttribute
    [AttributeUsage(AttributeTargets.All)]
    public class rtDataAttribute : System.Attribute
    {
        public rtDataAttribute(rtDataEnum.TABLE eTable)
        {
            this.Table = eTable;
        }

        public rtDataEnum.TABLE Table { get; private set; }
    }

    //fileDataHeader
    public class fileDataHeader
    {
        ///m_strContentType
        public String m_strContentType = "relation template data file";
        public Int64 m_biVersion;
        public String m_strDate;

        ///Save
        public Boolean EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_strContentType);
            coder.EncodeDecode(eEncodeDecode, ref m_biVersion);
            coder.EncodeDecode(eEncodeDecode, ref m_strDate);

            // Returns false when the coder reports an error after the three fields; the default
            // content text is what gets written on encode and is overwritten on decode.
            return !coder.HasError();
        }
    }

    //fileDataFooter
    public class fileDataFooter
    {
        ///m_strContentType
        public String m_strContentType = "relation template data file end";

        public Boolean EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_strContentType);

            return !coder.HasError();
        }
    }

    //fileDataBody
    public class fileDataBody
    {
        public BODYTYPE m_eData;
        ///m_nCount
        public Int32 m_nCount;

        ///fileDataBody
        public fileDataBody(BODYTYPE eData)
        {
            m_eData = eData;
        }

        ///Save
        public Boolean EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecodeEnum(eEncodeDecode, ref m_eData);
            coder.EncodeDecode(eEncodeDecode, ref m_nCount);

            return !coder.HasError();
        }
    }

    //fileDataProto
    public class fileDataProto
    {
        public rtDataEnum.TABLE m_eTable;
        public Int32 m_nIndex;

        ///Save
        public Boolean EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_eTable);
            coder.EncodeDecode(eEncodeDecode, ref m_nIndex);

            return !coder.HasError();
        }
    }

    //fileDataLinkShip
    public class fileDataLinkShip
    {
        ///m_strLinkname
        public String m_strLinkname = "";

        ///m_sCount
        public Int16 m_sCount = 0;

        public rtDataEnum.TABLE m_eTable;
        public Int32 m_nIndex;

        ///Save
        public Boolean EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            // The wire order is table, index, link name, count, which differs from the order the
            // fields are declared in.
            coder.EncodeDecode(eEncodeDecode, ref m_eTable);
            coder.EncodeDecode(eEncodeDecode, ref m_nIndex);
            coder.EncodeDecode(eEncodeDecode, ref m_strLinkname);
            coder.EncodeDecode(eEncodeDecode, ref m_sCount);

            return !coder.HasError();
        }
    }

    //fileDataLinkAnchor
    public class fileDataLinkAnchor
    {
        public rtDataEnum.TABLE m_eTable;
        public Int32 m_nIndex;

        ///Save
        public Boolean EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_eTable);
            coder.EncodeDecode(eEncodeDecode, ref m_nIndex);

            return !coder.HasError();
        }
    }

    //dataStringToenum
    public static class dataStringToenum
    {
        /// <summary>
        /// ignoreCase is true, so "stage" and "STAGE" parse to the same member; an unknown name
        /// throws ArgumentException.
        /// </summary>
        public static T GetStringToEnum<T>(String strEnum)
        {
            // 대소문자 무시
            return (T)Enum.Parse(typeof(T), strEnum, true);
        }

        public static T GetIntToEnum<T>(Int32 Value)
        {
            // Boxes the integer and unboxes it as T, which succeeds only when T is Int32 or an
            // enum whose underlying type is Int32; no range check is done, so undefined values
            // pass through.
            return (T)(Object)Value;
        }
    }
}
