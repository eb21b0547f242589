/*
 * Defines the localized-string rows. One base class holds the key and its text and does all the
 * coding. Each derived class only binds that base to one language table through its attribute and
 * adds a static Alloc that builds a row of its own type. The base class has neither a table
 * attribute nor an Alloc, so only the derived classes are tied to tables. A new language follows
 * the same pattern: a subclass with its own table in the attribute, a constructor that passes
 * eTable and nIndex through, and an Alloc returning the new type.
 */
using nonstopCommon.Data.Engine;

namespace nonstopCommon.Data
{
    /// <summary>
    /// One localized string: m_strKey is the language key and m_strValue its text. Each language
    /// table allocates its own subclass, so every language is saved to its own file.
    /// </summary>
    public class rtDataLanguage : rtData
    {
        /// <summary>
        /// Key and text start empty rather than null.
        /// </summary>
        public string m_strKey = string.Empty;
        public string m_strValue = string.Empty;

        /// <summary>
        /// The class has no Alloc of its own, so rows are built only through the subclasses below.
        /// </summary>
        public rtDataLanguage(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        /// <summary>
        /// No subclass overrides this method, so every language file has the same layout: the key,
        /// then its text.
        /// </summary>
        public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
        {
            coder.EncodeDecode(eEncodeDecode, ref m_strKey);
            coder.EncodeDecode(eEncodeDecode, ref m_strValue);

            return !coder.HasError();
        }
    }

    /// <summary>
    /// Each subclass names a different language table here, and its constructor only forwards
    /// eTable and nIndex to the base.
    /// </summary>
    [rtDataAttribute(rtDataEnum.TABLE.LanguageEnglish)]
    public class rtDataLanguageEnglish : rtDataLanguage
    {
        public rtDataLanguageEnglish(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        /// <summary>
        /// Alloc is typed to return rtData, so its signature matches the factory of every other
        /// table, while the object it builds is the language's own subclass.
        /// </summary>
        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataLanguageEnglish(eTable, nIndex);
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.LanguageKorean)]
    public class rtDataLanguageKorean : rtDataLanguage
    {
        public rtDataLanguageKorean(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataLanguageKorean(eTable, nIndex);
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.LanguageJapan)]
    public class rtDataLanguageJapan : rtDataLanguage
    {
        public rtDataLanguageJapan(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataLanguageJapan(eTable, nIndex);
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.LanguageChinaSim)]
    public class rtDataLanguageChinaSim : rtDataLanguage
    {
        public rtDataLanguageChinaSim(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataLanguageChinaSim(eTable, nIndex);
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.LanguageChinaTrad)]
    public class rtDataLanguageChinaTrad : rtDataLanguage
    {
        public rtDataLanguageChinaTrad(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataLanguageChinaTrad(eTable, nIndex);
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.LanguageIndonesia)]
    public class rtDataLanguageIndonesia : rtDataLanguage
    {
        public rtDataLanguageIndonesia(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataLanguageIndonesia(eTable, nIndex);
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.LanguageRussia)]
    public class rtDataLanguageRussia : rtDataLanguage
    {
        public rtDataLanguageRussia(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataLanguageRussia(eTable, nIndex);
        }
    }

    [rtDataAttribute(rtDataEnum.TABLE.LanguageVietnam)]
    public class rtDataLanguageVietnam : rtDataLanguage
    {
        public rtDataLanguageVietnam(rtDataEnum.TABLE eTable, int nIndex) : base(eTable, nIndex)
        {
        }

        public static rtData Alloc(rtDataEnum.TABLE eTable, int nIndex)
        {
            return new rtDataLanguageVietnam(eTable, nIndex);
        }
    }
}
