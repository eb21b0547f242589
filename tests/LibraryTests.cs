/*
 * Tests the table-data library directly and the game's banned-word filter on top of it. Most tests
 * build their own rtDataMethod, install it in the theManagerData singleton with Init, and check
 * what Load brings back. WriteFile builds a small set of rows in memory: a guardian linked from a
 * soul stone, an attendance day linked to gold and the stone, a key value, a filter word, and
 * English and Korean text. It saves them to binary in a per-instance temp folder, and the tests
 * reload or damage that file. Dispose uninitialises the manager and deletes the folder, and the
 * assembly attribute runs tests one at a time because the manager is shared process-wide.
 */
using System;
using System.IO;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The table-data library as the game calls it.
public class LibraryTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the fresh GUID keeps two tests' files apart.
    /// </summary>
    readonly string m_strDir = Path.Combine(Path.GetTempPath(), "nonstop-lib-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The folder must exist before SaveToBinary writes into it, and Dispose deletes it with
    /// everything in it.
    /// </summary>
    public LibraryTests() { Directory.CreateDirectory(m_strDir); }

    public void Dispose()
    {
        // The manager is a singleton, so the method a test installed with Init would otherwise
        // still be in place when the next test starts.
        theManagerData.Instance.UnInit();
        Directory.Delete(m_strDir, true);
    }

    /// <summary>
    /// Allocates a row of the given table at nIndex and fails the test right away unless the
    /// library reports Success. A refused allocation, such as a duplicate index, returns null with
    /// an error code instead of throwing.
    /// </summary>
    static T Alloc<T>(rtDataMethod method, rtDataEnum.TABLE eTable, int nIndex) where T : rtData
    {
        rtDataEnum.Error error;
        T data = (T)method.Alloc(eTable, nIndex, out error);
        Assert.Equal(rtDataEnum.Error.Success, error);
        return data;
    }

    // Writes a small data file the way the data tools do and returns its path.
    string WriteFile()
    {
        rtDataMethod method = new rtDataMethod();
        // The method is initialised before any row is allocated in it.
        method.Init();

        rtDataGuardian guardian = Alloc<rtDataGuardian>(method, rtDataEnum.TABLE.Guardian, 3001);
        guardian.m_strName = "$strKey_Guardian";
        rtDataSoulStone stone = Alloc<rtDataSoulStone>(method, rtDataEnum.TABLE.SoulStone, 4001);
        stone.m_strName = "$strKey_SoulStone";
        // AppendLinkData reports problems as an error code rather than an exception, so the result
        // is asserted here.
        Assert.Equal(rtDataEnum.Error.Success, stone.AppendLinkData("linkGuardianUnit", guardian));

        rtDataGoods gold = Alloc<rtDataGoods>(method, rtDataEnum.TABLE.Goods, 1);
        gold.m_GoodsType = CommDefine.GOODS_TYPE.GT_GOLD;
        gold.m_strName = "$strKey_Gold";
        rtDataAttendance day = Alloc<rtDataAttendance>(method, rtDataEnum.TABLE.Attendance, 1);
        // The two counts line up with the two items appended below, in order: 100 of the gold,
        // then 1 of the stone.
        day.m_AttendanceItemCounts = new[] { 100, 1 };
        day.AppendLinkData("linkAttendanceItems", gold);
        day.AppendLinkData("linkAttendanceItems", stone);

        rtDataKeyValue key = Alloc<rtDataKeyValue>(method, rtDataEnum.TABLE.KeyValue, 1);
        key.m_strKey = "StartGold";
        // One key holds both a number and a string; the load test reads the number through
        // GetKeyValue and the string through AsString.
        key.m_dValue = 250;
        key.m_strValue = "gold";
        rtDataStringFilter filter = Alloc<rtDataStringFilter>(method, rtDataEnum.TABLE.StringFilter, 1);
        // Mixed case on purpose: after loading, the filter dictionary holds it as "badword".
        filter.m_strKey = "BadWord";
        filter.m_eFilter = CommDefine.StringFilter.BanWord;

        // Each array is flat key/value pairs. The loop steps by two and uses i as the row index,
        // so English rows are 0 and 2 and the single Korean row is 0. Korean has no guardian key,
        // which the language test relies on.
        string[] english = { "$strKey_Gold", "Gold", "$strKey_Guardian", "Knight" };
        string[] korean = { "$strKey_Gold", "골드" };
        for (int i = 0; i < english.Length; i += 2)
        {
            rtDataLanguage text = Alloc<rtDataLanguage>(method, rtDataEnum.TABLE.LanguageEnglish, i);
            text.m_strKey = english[i];
            text.m_strValue = english[i + 1];
        }
        for (int i = 0; i < korean.Length; i += 2)
        {
            rtDataLanguage text = Alloc<rtDataLanguage>(method, rtDataEnum.TABLE.LanguageKorean, i);
            text.m_strKey = korean[i];
            text.m_strValue = korean[i + 1];
        }

        // The main file takes the library's default name and extension; LanguageFile derives the
        // per-language names from this path.
        string strPath = Path.Combine(m_strDir, theManagerData.DefaultFileName + "." + theManagerData.DefaultFileExt);
        // The language test loads per-language files from this folder after only this save, so the
        // save is expected to write them beside the main file.
        Assert.True(method.SaveToBinary(strPath));
        return strPath;
    }

    string LanguageFile(string strPath, rtDataEnum.TABLE eLanguage)
    {
        // Inserts "_" and the enum member's name after the default file name, so a path ending in
        // the default name plus ".ext" ends in that name plus "_LanguageEnglish.ext" for English.
        return strPath.Replace(theManagerData.DefaultFileName, theManagerData.DefaultFileName + "_" + eLanguage);
    }

    [Fact]
    public void SavedFileLoadsBackWithTablesGroupsLinksKeysAndFilter()
    {
        string strPath = WriteFile();
        // A fresh method is installed before loading; the loaded tables are then read back through
        // theManagerData.Method.
        theManagerData.Instance.Init(new rtDataMethod());
        Assert.True(theManagerData.Instance.Load(strPath, false));
        rtDataMethod method = theManagerData.Method;

        // by table and by group
        Assert.Equal(2, method.GetTable(rtDataEnum.TABLE.Goods).Count + method.GetTable(rtDataEnum.TABLE.SoulStone).Count);
        // The Item group spans two tables, the gold goods and the soul stone, which gives a count
        // of two.
        Assert.Equal(2, method.GetTable(rtDataEnum.GROUP.Item).Count);
        rtDataGoods gold = (rtDataGoods)method.GetData(rtDataEnum.GROUP.Item, 1);
        Assert.Equal(CommDefine.GOODS_TYPE.GT_GOLD, gold.m_GoodsType);
        // Group and table lookups hand back the same object, not copies.
        Assert.Same(gold, method.GetData(rtDataEnum.TABLE.Goods, 1));
        // An empty table gives null rather than an exception.
        Assert.Null(method.GetData(rtDataEnum.TABLE.Equip, 1));

        // links, one and list, filled at load
        rtDataSoulStone stone = (rtDataSoulStone)method.GetData(rtDataEnum.TABLE.SoulStone, 4001);
        // The link is resolved at load to the very object registered as guardian 3001 under the
        // Unit group.
        Assert.Same(method.GetData(rtDataEnum.GROUP.Unit, 3001), stone.linkGuardianUnit.GetData());
        rtDataAttendance day = (rtDataAttendance)method.GetData(rtDataEnum.TABLE.Attendance, 1);
        // A list link keeps the order its targets were appended in.
        Assert.Equal(new rtData[] { gold, stone }, day.linkAttendanceItems.GetLinkList());
        Assert.Equal(new[] { 100, 1 }, day.m_AttendanceItemCounts);

        // key values
        Assert.Equal(250, method.GetKeyValue("StartGold").m_dValue);
        Assert.Equal("gold", method.AsString("StartGold"));
        Assert.Null(method.GetKeyValue("Missing"));

        // the string filter keeps its words lower-cased
        Assert.Equal(CommDefine.StringFilter.BanWord, method.LoadStringFiltering()["badword"]);
    }

    [Fact]
    public void LanguageTablesSwitchAndNameReadsTheCurrentOne()
    {
        string strPath = WriteFile();
        theManagerData.Instance.Init(new rtDataMethod());
        Assert.True(theManagerData.Instance.Load(strPath, false));
        rtData gold = theManagerData.Method.GetData(rtDataEnum.TABLE.Goods, 1);
        // Before any language table is set, Name returns the key followed by a reminder instead of
        // text.
        Assert.Equal("$strKey_Gold : must call SetLanguage(only client)", gold.Name);

        // Language files load with the flag set to true, on top of the method already loaded from
        // the main file.
        Assert.True(theManagerData.Instance.Load(LanguageFile(strPath, rtDataEnum.TABLE.LanguageEnglish), true));
        theManagerData.Method.SetLanguage(rtDataEnum.TABLE.LanguageEnglish);
        // The same gold object, fetched before the switch, now reads the English text, so Name
        // looks up the current language on every read.
        Assert.Equal("Gold", gold.Name);
        Assert.Equal("Knight", theManagerData.Method.GetData(rtDataEnum.TABLE.Guardian, 3001).Name);

        Assert.True(theManagerData.Instance.Load(LanguageFile(strPath, rtDataEnum.TABLE.LanguageKorean), true));
        theManagerData.Method.SetLanguage(rtDataEnum.TABLE.LanguageKorean);
        Assert.Equal(rtDataEnum.TABLE.LanguageKorean, theManagerData.Method.GetCurrentLanguage());
        Assert.Equal("골드", gold.Name);
        // a key the language lacks reads as itself
        Assert.Equal("$strKey_Guardian", theManagerData.Method.GetData(rtDataEnum.TABLE.Guardian, 3001).Name);
    }

    [Fact]
    public void FileWithWrongSignatureOrVersionIsRefused()
    {
        string strPath = WriteFile();
        byte[] buffer = File.ReadAllBytes(strPath);

        // XOR with 0xFF changes the first byte whatever it held, which breaks the file's opening
        // signature.
        buffer[0] ^= 0xFF;
        theManagerData.Instance.Init(new rtDataMethod());
        // A bad signature makes Load return false, both from a buffer and from a file, while the
        // version mismatch below throws instead.
        Assert.False(theManagerData.Instance.Load(buffer, buffer.Length, false));
        File.WriteAllBytes(strPath + ".damaged", buffer);
        Assert.False(theManagerData.Instance.Load(strPath + ".damaged", false));

        long lVersion = theManagerData.theVersion_Data;
        // theVersion_Data is static. Raising it by one makes the file saved under the old value
        // look out of date.
        theManagerData.theVersion_Data = lVersion + 1;
        try
        {
            theManagerData.Instance.Init(new rtDataMethod());
            Exception e = Assert.Throws<Exception>(() => theManagerData.Instance.Load(strPath, false));
            Assert.Contains("version mismatched", e.Message);
        }
        finally
        {
            // Restored even when the assert fails, because later tests in the same process load
            // with this value.
            theManagerData.theVersion_Data = lVersion;
        }
    }

    [Fact]
    public void LinkNameThatIsNotRegisteredIsReported()
    {
        rtDataMethod method = new rtDataMethod();
        method.Init();
        rtDataSoulStone stone = Alloc<rtDataSoulStone>(method, rtDataEnum.TABLE.SoulStone, 1);
        rtData guardian = Alloc<rtDataGuardian>(method, rtDataEnum.TABLE.Guardian, 2);
        // "linkGuardian" is not a registered link name on the soul stone; "linkGuardianUnit" is.
        Assert.Equal(rtDataEnum.Error.LinkNameNotFound, stone.AppendLinkData("linkGuardian", guardian));
        Assert.Equal(rtDataEnum.Error.Success, stone.AppendLinkData("linkGuardianUnit", guardian));
        // a link-one takes a single target; an index in the same group is refused
        Assert.Equal(rtDataEnum.Error.LinkOneIsOnlyOneLink, stone.AppendLinkData("linkGuardianUnit", guardian));
        rtDataEnum.Error error;
        Assert.Null(method.Alloc(rtDataEnum.TABLE.Goods, 1, out error));
        // The failure comes back through the out parameter, and the returned row is null.
        Assert.Equal(rtDataEnum.Error.DuplicatedIndex, error);
    }

    /// <summary>
    /// The stream stores no field names. The decoder must read the same types in the same order the
    /// encoder wrote them.
    /// </summary>
    [Fact]
    public void EncodeDecodeReadsBackWhatWasWrittenInOrder()
    {
        byte[] buffer;
        int nSize;
        using (rtDataEncodeDecode coder = new rtDataEncodeDecode())
        {
            int nValue = -7; string strValue = "héllo"; float[] arValues = { 1.5f, 2.5f };
            DateTime time = new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            CommDefine.GOODS_TYPE eType = CommDefine.GOODS_TYPE.GT_GOLD;
            coder.EncodeDecode(ENCODEDECODE.Encode, ref nValue);
            coder.EncodeDecode(ENCODEDECODE.Encode, ref strValue);
            coder.EncodeDecode(ENCODEDECODE.Encode, ref arValues);
            coder.EncodeDecode(ENCODEDECODE.Encode, ref time);
            coder.EncodeDecodeEnum(ENCODEDECODE.Encode, ref eType);
            // The buffer and its used size are taken before the coder is disposed at the end of
            // the using block.
            coder.GetEncodeInfo(out buffer, out nSize);
        }
        using (rtDataEncodeDecode coder = new rtDataEncodeDecode())
        {
            coder.SetDecodeBuffer(buffer, nSize);
            // The start values all differ from the encoded ones, so a decode that left them
            // untouched would fail the asserts.
            int nValue = 0; string strValue = null; float[] arValues = null; DateTime time = default;
            CommDefine.GOODS_TYPE eType = default;
            coder.EncodeDecode(ENCODEDECODE.Decode, ref nValue);
            coder.EncodeDecode(ENCODEDECODE.Decode, ref strValue);
            coder.EncodeDecode(ENCODEDECODE.Decode, ref arValues);
            coder.EncodeDecode(ENCODEDECODE.Decode, ref time);
            coder.EncodeDecodeEnum(ENCODEDECODE.Decode, ref eType);
            Assert.False(coder.HasError());
            Assert.Equal((-7, "héllo", 2.5f), (nValue, strValue, arValues[1]));
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc), time);
            Assert.Equal(CommDefine.GOODS_TYPE.GT_GOLD, eType);

            // reading past the end sets the sticky error
            coder.EncodeDecode(ENCODEDECODE.Decode, ref nValue);
            Assert.True(coder.HasError());
        }
    }
}

// The game's banned-word filter over the shipped string filter table.
public class BannedWordTests
{
	/// <summary>
	/// A full new game is started so the manager runs over the shipped string filter table, not the
	/// small file above.
	/// </summary>
	[Fact]
	public void NickNamesAreCheckedAndSlangIsReplaced()
	{
		Game.NewPlayer();
		BannedWordManager filter = UnitySingleton<BannedWordManager>.Instance;
		Assert.Equal(BannedWordManager.eInvalidName.InvalidName_BannedWord, filter.CheckValidNickName("TheAdmin"));
		Assert.Equal(BannedWordManager.eInvalidName.InvalidName_FirstCharNumeric, filter.CheckValidNickName("1Hero"));
		// A space counts as a special character here.
		Assert.Equal(BannedWordManager.eInvalidName.InvalidName_SpecialChar, filter.CheckValidNickName("He ro"));
		Assert.Equal(BannedWordManager.eInvalidName.InvalidName_None, filter.CheckValidNickName("Hero"));
		// Slang is masked letter for letter, before or after a banned word, which is left to the name check.
		Assert.Equal("you *****, admin", filter.ReplaceSlangWord("you idiot, admin", "*"));
		Assert.Equal("admin, you *****", filter.ReplaceSlangWord("admin, you idiot", "*"));
	}
}
