/*
 * Singleton that owns the current rtDataMethod and exposes it statically as Method, which record
 * names and loading go through. Init must run before Load: it uninitializes any previous method,
 * initializes the new one and stores it. Load then reads a file or buffer and builds the key-value
 * lookup.
 */
using System;

namespace nonstopCommon.Data.Engine
{
    public class theManagerData : Singleton<theManagerData>, ISingleInit
    {
        // 버저닝
        // yyyymmddHHMM
        public static Int64 theVersion_Data = 201603111104;

        public static String DefaultFileName = "TemplateData";
        public static String DefaultFileExt = "bytes";
        
        public static rtDataMethod Method
        {
            get { return Instance.m_Method; }
        }

        protected rtDataMethod m_Method
        {
            get;
            set;
        }

        public Boolean Init(Object context)
        {
            // A context that is not an rtDataMethod becomes null, which clears the method while
            // Init still returns true.
            rtDataMethod method = context as rtDataMethod;

            if (m_Method != null)
                m_Method.UnInit();
            if (method != null)
                method.Init();

            m_Method = method;

            return true;
        }

        public Boolean UnInit()
        {
            if (m_Method != null)
                m_Method.UnInit();

            m_Method = null;

            return true;
        }

        ///Load
        public Boolean Load(String strFilename, Boolean isLanguage)
        {
            // Without a method, or when loading fails, InitializeKeyValue is skipped and false is
            // returned.
            Boolean bRet = m_Method != null && m_Method.LoadFromFile(strFilename, isLanguage);
            if (!bRet) return false;

            // InitializeKeyValue
            return m_Method.InitializeKeyValue(isLanguage);
        }

        public Boolean Load(Byte[] buffer, Int32 nSize, Boolean isLanguage)
        {
            Boolean bRet = m_Method != null && m_Method.LoadFromBinary(buffer, nSize, isLanguage);
            if (!bRet) return false;

            // InitializeKeyValue
            return m_Method.InitializeKeyValue(isLanguage);
        }
    }
}
