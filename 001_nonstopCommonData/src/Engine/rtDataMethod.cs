using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using nonstopCommon;
using nonstopCommon.Util;
using System.Text.RegularExpressions;

namespace nonstopCommon.Data.Engine
{
    /// <summary>
    /// Central store of template records loaded from one encrypted data file plus per-language
    /// files. Each record is indexed by table, by table group and by a combined long key in
    /// m_dicProto, which GetData uses.
    /// </summary>
    public class rtDataMethod
    {
        /// <summary>
        /// The UTF-8 bytes of this text are written at the start of every data file and checked
        /// first by DecryptData. Changing it makes every file written earlier unreadable.
        /// </summary>
        public readonly string m_strSignature = string.Format("relation template data signature");
        public bool m_isLoaded = false;
        bool m_boolHasError = false;
        private const string m_strKeyDefined = "$strKey_";
        public List<string> m_listStrLog = new List<string>();

        /// <summary>
        /// Builds an empty record for one table and index. Returning null makes Alloc report
        /// AllocateDataFailed.
        /// </summary>
        public delegate rtData rtDataAlloc(rtDataEnum.TABLE eTable, int nIndex);
        public Dictionary<rtDataEnum.TABLE, rtDataAlloc> m_dicAlloc = new Dictionary<rtDataEnum.TABLE, rtDataAlloc>();
        Dictionary<rtDataEnum.TABLE, Dictionary<int, rtData>> m_dicTable = new Dictionary<rtDataEnum.TABLE, Dictionary<int, rtData>>();
        Dictionary<rtDataEnum.GROUP, Dictionary<int, rtData>> m_dicGroup = new Dictionary<rtDataEnum.GROUP, Dictionary<int, rtData>>();
        Dictionary<long, rtData> m_dicProto = new Dictionary<long, rtData>();
        Dictionary<string, string> m_dicLanguageCurrent = new Dictionary<string, string>();
        rtDataEnum.TABLE m_eCurrentLanguage = rtDataEnum.TABLE.None;
        Dictionary<string, string> m_dicLanguageAll = null;

        Dictionary<string, rtDataKeyValue> m_dicKeyValueStore = new Dictionary<string, rtDataKeyValue>();
        SortedDictionary<string, CommDefine.StringFilter> m_dicStringFilter = new SortedDictionary<string, CommDefine.StringFilter>();

        // ================================================================
        // method
        // ================================================================
        public virtual void Init()
        {
            // data Alloc
            AddAlloc(rtDataEnum.TABLE.LanguageEnglish, new rtDataAlloc(rtDataLanguageEnglish.Alloc));
            // AddAlloc keeps the first registration for a table, so an override that registers a
            // table before calling this method takes precedence. InitPatch runs last, so patch
            // setup can rely on every allocator being present.
            AddAlloc(rtDataEnum.TABLE.LanguageKorean, new rtDataAlloc(rtDataLanguageKorean.Alloc));
            AddAlloc(rtDataEnum.TABLE.LanguageJapan, new rtDataAlloc(rtDataLanguageJapan.Alloc));
            AddAlloc(rtDataEnum.TABLE.LanguageIndonesia, new rtDataAlloc(rtDataLanguageIndonesia.Alloc));
            AddAlloc(rtDataEnum.TABLE.LanguageChinaSim, new rtDataAlloc(rtDataLanguageChinaSim.Alloc));
            AddAlloc(rtDataEnum.TABLE.LanguageChinaTrad, new rtDataAlloc(rtDataLanguageChinaTrad.Alloc));
            AddAlloc(rtDataEnum.TABLE.LanguageRussia, new rtDataAlloc(rtDataLanguageRussia.Alloc));
            AddAlloc(rtDataEnum.TABLE.LanguageVietnam, new rtDataAlloc(rtDataLanguageVietnam.Alloc));
            AddAlloc(rtDataEnum.TABLE.StringFilter, new rtDataAlloc(rtDataStringFilter.Alloc));
            AddAlloc(rtDataEnum.TABLE.KeyValue, new rtDataAlloc(rtDataKeyValue.Alloc));
            AddAlloc(rtDataEnum.TABLE.Buff, new rtDataAlloc(rtDataBuff.Alloc));
            AddAlloc(rtDataEnum.TABLE.EquipEnchant, new rtDataAlloc(rtDataEquipEnchant.Alloc));
            AddAlloc(rtDataEnum.TABLE.SubAbilityValueRate, new rtDataAlloc(rtDataSubAbilityValueRate.Alloc));
            AddAlloc(rtDataEnum.TABLE.UnitReward, new rtDataAlloc(rtDataUnitReward.Alloc));
            AddAlloc(rtDataEnum.TABLE.StageReward, new rtDataAlloc(rtDataStageReward.Alloc));
            AddAlloc(rtDataEnum.TABLE.BossReward, new rtDataAlloc(rtDataBossReward.Alloc));
            AddAlloc(rtDataEnum.TABLE.AchievementList, new rtDataAlloc(rtDataAchievementList.Alloc));
            AddAlloc(rtDataEnum.TABLE.Roulette, new rtDataAlloc(rtDataRoulette.Alloc));
            AddAlloc(rtDataEnum.TABLE.RandomBoxItemList, new rtDataAlloc(rtDataRandomBoxItemList.Alloc));
            AddAlloc(rtDataEnum.TABLE.PackageItem, new rtDataAlloc(rtDataPackageItem.Alloc));
            AddAlloc(rtDataEnum.TABLE.Attendance, new rtDataAlloc(rtDataAttendance.Alloc));
            AddAlloc(rtDataEnum.TABLE.Shop, new rtDataAlloc(rtDataShop.Alloc));
            AddAlloc(rtDataEnum.TABLE.TitleValue, new rtDataAlloc(rtDataTitleValue.Alloc));
            AddAlloc(rtDataEnum.TABLE.PvPRank, new rtDataAlloc(rtDataPvPRank.Alloc));
            AddAlloc(rtDataEnum.TABLE.PvPRankingReward, new rtDataAlloc(rtDataPvPRankingReward.Alloc));
            AddAlloc(rtDataEnum.TABLE.MiniGame, new rtDataAlloc(rtDataMiniGame.Alloc));
            AddAlloc(rtDataEnum.TABLE.SurvivalStageMode, new rtDataAlloc(rtDataSurvivalStageMode.Alloc));
            AddAlloc(rtDataEnum.TABLE.AccountInfo, new rtDataAlloc(rtDataAccountInfo.Alloc));
            AddAlloc(rtDataEnum.TABLE.Unit, new rtDataAlloc(rtDataUnit.Alloc));
            AddAlloc(rtDataEnum.TABLE.Player, new rtDataAlloc(rtDataPlayer.Alloc));
            AddAlloc(rtDataEnum.TABLE.Enemy, new rtDataAlloc(rtDataEnemy.Alloc));
            AddAlloc(rtDataEnum.TABLE.Guardian, new rtDataAlloc(rtDataGuardian.Alloc));
            AddAlloc(rtDataEnum.TABLE.Item, new rtDataAlloc(rtDataItem.Alloc));
            AddAlloc(rtDataEnum.TABLE.Goods, new rtDataAlloc(rtDataGoods.Alloc));
            AddAlloc(rtDataEnum.TABLE.SoulStone, new rtDataAlloc(rtDataSoulStone.Alloc));
            AddAlloc(rtDataEnum.TABLE.GameItem, new rtDataAlloc(rtDataGameItem.Alloc));
            AddAlloc(rtDataEnum.TABLE.Equip, new rtDataAlloc(rtDataEquip.Alloc));
            AddAlloc(rtDataEnum.TABLE.Artifact, new rtDataAlloc(rtDataArtifact.Alloc));
            AddAlloc(rtDataEnum.TABLE.RandomBox, new rtDataAlloc(rtDataRandomBox.Alloc));
            AddAlloc(rtDataEnum.TABLE.Package, new rtDataAlloc(rtDataPackage.Alloc));
            AddAlloc(rtDataEnum.TABLE.Smithy, new rtDataAlloc(rtDataSmithy.Alloc));
            AddAlloc(rtDataEnum.TABLE.Skill, new rtDataAlloc(rtDataSkill.Alloc));
            AddAlloc(rtDataEnum.TABLE.PlayerSkill, new rtDataAlloc(rtDataPlayerSkill.Alloc));
            AddAlloc(rtDataEnum.TABLE.Assignment, new rtDataAlloc(rtDataAssignment.Alloc));
            AddAlloc(rtDataEnum.TABLE.Challenge, new rtDataAlloc(rtDataChallenge.Alloc));
            AddAlloc(rtDataEnum.TABLE.Achievement, new rtDataAlloc(rtDataAchievement.Alloc));
            AddAlloc(rtDataEnum.TABLE.Quest, new rtDataAlloc(rtDataQuest.Alloc));
            AddAlloc(rtDataEnum.TABLE.Stage, new rtDataAlloc(rtDataStage.Alloc));
            AddAlloc(rtDataEnum.TABLE.QuestStage, new rtDataAlloc(rtDataQuestStage.Alloc));
            AddAlloc(rtDataEnum.TABLE.AdventureStage, new rtDataAlloc(rtDataAdventureStage.Alloc));
            AddAlloc(rtDataEnum.TABLE.EasyStage, new rtDataAlloc(rtDataEasyStage.Alloc));
            AddAlloc(rtDataEnum.TABLE.PKDungeonStage, new rtDataAlloc(rtDataPKDungeonStage.Alloc));
            AddAlloc(rtDataEnum.TABLE.SurvivalStage, new rtDataAlloc(rtDataSurvivalStage.Alloc));
            AddAlloc(rtDataEnum.TABLE.KillCountReward, new rtDataAlloc(rtDataKillCountReward.Alloc));
            AddAlloc(rtDataEnum.TABLE.VAT_Tex, new rtDataAlloc(rtDataVATTex.Alloc));
            AddAlloc(rtDataEnum.TABLE.SecretReward, new rtDataAlloc(rtDataSecretReward.Alloc));
            AddAlloc(rtDataEnum.TABLE.TitleName, new rtDataAlloc(rtDataTitleName.Alloc));
            AddAlloc(rtDataEnum.TABLE.BuffItem, new rtDataAlloc(rtDataBuffItem.Alloc));
            AddAlloc(rtDataEnum.TABLE.BuffRoulette, new rtDataAlloc(rtDataBuffRoulette.Alloc));
            AddAlloc(rtDataEnum.TABLE.CardGame, new rtDataAlloc(rtDataCardGame.Alloc));
            AddAlloc(rtDataEnum.TABLE.SlotGame, new rtDataAlloc(rtDataSlotGame.Alloc));
            AddAlloc(rtDataEnum.TABLE.EquipCompose, new rtDataAlloc(rtDataEquipCompose.Alloc));
            AddAlloc(rtDataEnum.TABLE.BossDungeonStage, new rtDataAlloc(rtDataBossDungeonStage.Alloc));

            InitPatch();
        }

        /// <summary>
        /// Clears everything and then nulls every container. After this call, any other method on
        /// this instance, ClearAllData included, throws NullReferenceException.
        /// </summary>
        public virtual bool UnInit()
        {
            m_dicAlloc.Clear();
            ClearAllData();
            m_listStrLog = null;
            m_dicAlloc = null;
            m_dicTable = null;
            m_dicGroup = null;
            m_dicProto = null;
            m_dicLanguageCurrent = null;
            m_dicLanguageAll = null;
            m_dicKeyValueStore = null;
            m_dicStringFilter = null;
            return true;
        }

        /// <summary>
        /// m_isLoaded is not reset here. A later non-language LoadFromBinary still returns true
        /// without reading anything.
        /// </summary>
        public void ClearAllData()
        {
            foreach (KeyValuePair<rtDataEnum.TABLE, Dictionary<int, rtData>> dicTable in m_dicTable)
            {
                Dictionary<int, rtData> dic = dicTable.Value;
                dic.Clear();
            }
            m_dicTable.Clear();
            m_listStrLog.Clear();
            m_dicGroup.Clear();
            m_dicProto.Clear();
            m_dicLanguageCurrent.Clear();
            m_eCurrentLanguage = rtDataEnum.TABLE.None;
            if (m_dicLanguageAll != null)
                m_dicLanguageAll.Clear();
            m_dicKeyValueStore.Clear();
            m_dicStringFilter.Clear();
        }

        public Dictionary<long, rtData> GetProtoDictonary()
        {
            return m_dicProto;
        }

        // data alloc
        public rtData Alloc(rtDataEnum.TABLE eTable, int nIndex, out rtDataEnum.Error errorData)
        {
            // Both duplicate checks run before the allocator is invoked, so a rejected index adds
            // no record. The table and group dictionaries created on the way stay in place even
            // when allocation is rejected.
            errorData = rtDataEnum.Error.Success;
            if (!m_dicAlloc.ContainsKey(eTable))
            {
                errorData = rtDataEnum.Error.TableNotFound;
                return null;
            }

            Dictionary<int, rtData> dicClass = null;
            if (!m_dicTable.TryGetValue(eTable, out dicClass))
            {
                dicClass = new Dictionary<int, rtData>();
                m_dicTable.Add(eTable, dicClass);
            }

            Dictionary<int, rtData> dicGroup = null;
            // The group is Macro.HIWORD of the table value narrowed to a byte. Zero means the
            // table belongs to no group and gets no group entry or group key.
            rtDataEnum.GROUP eTableGroup = (rtDataEnum.GROUP)(byte)Macro.HIWORD((int)eTable);
            if (eTableGroup != 0)
            {
                if (!m_dicGroup.TryGetValue(eTableGroup, out dicGroup))
                {
                    dicGroup = new Dictionary<int, rtData>();
                    m_dicGroup.Add(eTableGroup, dicGroup);
                }
            }

            if (dicClass.ContainsKey(nIndex))
            {
                errorData = rtDataEnum.Error.DuplicatedIndex;
                return null;
            }

            // An index must be unique across the whole group as well as within its own table. Two
            // tables in one group can't share an index.
            if (dicGroup != null && dicGroup.ContainsKey(nIndex))
            {
                errorData = rtDataEnum.Error.DuplicatedIndex;
                return null;
            }

            rtData data = m_dicAlloc[eTable].Invoke(eTable, nIndex);
            if (data == null)
            {
                errorData = rtDataEnum.Error.AllocateDataFailed;
                return null;
            }

            dicClass.Add(nIndex, data);
            if (dicGroup != null)
            {
                dicGroup.Add(nIndex, data);
            }

            if (eTableGroup != 0)
            {
                // The group key is built from the byte group value and the table key from the full
                // table value. A record is therefore reachable through both GetData overloads.
                // Assigning by key lets a later record replace an earlier one with the same key
                // instead of throwing.
                long groupProto = Macro.MakeLong((byte)eTableGroup, nIndex);
                if (m_dicProto.ContainsKey(groupProto))
                    m_dicProto[groupProto] = data;
                else
                    m_dicProto.Add(groupProto, data);
            }

            long lProto = Macro.MakeLong((int)eTable, nIndex);
            if (m_dicProto.ContainsKey(lProto))
                m_dicProto[lProto] = data;
            else
                m_dicProto.Add(lProto, data);

            return data;
        }

        /// <summary>
        /// Builds a record that is stored nowhere. GetData and GetTable won't find it.
        /// PatchData(byte[]) uses it for records that are only compared and copied.
        /// </summary>
        public rtData AllocOnly(rtDataEnum.TABLE eTable, int nIndex)
        {
            if (!m_dicAlloc.ContainsKey(eTable))
                return null;

            return m_dicAlloc[eTable].Invoke(eTable, nIndex);
        }

        void AddAlloc(rtDataEnum.TABLE eTable, rtDataAlloc fnAlloc)
        {
            if (m_dicAlloc.ContainsKey(eTable))
                return;
            m_dicAlloc.Add(eTable, fnAlloc);
        }

        public bool RemoveData(rtDataEnum.TABLE eTable, int nIndex)
        {
            Dictionary<int, rtData> dicClass = null;
            if (!m_dicTable.TryGetValue(eTable, out dicClass))
                return false;

            rtData data = null;
            if (!dicClass.TryGetValue(nIndex, out data))
                return false;

            // A record that refuses removal is left in every dictionary, and false is returned.
            if (!data.IsRemovable())
                return false;

            dicClass.Remove(nIndex);
            m_dicProto.Remove(Macro.MakeLong((int)eTable, nIndex));

            Dictionary<int, rtData> dicGroup = null;
            rtDataEnum.GROUP eTableGroup = (rtDataEnum.GROUP)(byte)Macro.HIWORD((int)eTable);
            if (eTableGroup != 0)
            {
                if (m_dicGroup.TryGetValue(eTableGroup, out dicGroup))
                {
                    dicGroup.Remove(nIndex);
                    // The group key is removed only when the group dictionary exists. This mirrors
                    // Alloc, which creates both together.
                    m_dicProto.Remove(Macro.MakeLong((byte)eTableGroup, nIndex));
                }
            }

            return true;
        }

        /// <summary>
        /// Language files skip the m_isLoaded guard so several can be loaded one after another.
        /// Loading the same language table twice fails in Alloc with DuplicatedIndex.
        /// </summary>
        public bool LoadFromFile(string strFilename, bool isLanguage)
        {
            if (!isLanguage && m_isLoaded)
                return true;

            bool isLoadSuccess = false;
            FileStream fs = File.Open(strFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
            using (BinaryReader reader = new BinaryReader(fs))
            {
                // The whole file is read into memory. Its length must fit in an int.
                int nLength = (int)reader.BaseStream.Length;
                isLoadSuccess = LoadFromBinary(reader.ReadBytes(nLength), nLength, isLanguage);
            }
            fs.Close();
            return isLoadSuccess;
        }

        public bool LoadFromBinary(byte[] buffer, int nSize, bool isLanguage)
        {
            if (!isLanguage && m_isLoaded)
                return true;

            // The file is read in the order SaveToBinary writes it: header, body, link section,
            // footer. Reordering either side breaks loading.
            m_listStrLog.Add(string.Format("TemplateLoad - {0}, Begin ", DateTime.Now));
            byte[] bufDec = null;
            if (!DecryptData(buffer, out bufDec))
                return false;
            m_listStrLog.Add(string.Format("TemplateLoad - {0}, Decrypt End ", DateTime.Now));

            using (rtDataEncodeDecode dataEncode = new rtDataEncodeDecode())
            {
                dataEncode.SetDecodeBuffer(bufDec, bufDec.Length);

                fileDataHeader headerData = new fileDataHeader();
                headerData.EncodeDecode(ENCODEDECODE.Decode, dataEncode);
                // A version mismatch throws instead of returning false, so callers see the file
                // and engine versions in the message.
                if (headerData.m_biVersion != theManagerData.theVersion_Data)
                {
                    throw new Exception(string.Format("file version mismatched!! : file({0}) : engine({1})",
                        headerData.m_biVersion,
                        theManagerData.theVersion_Data));
                }
                m_listStrLog.Add(string.Format("TemplateLoad - {0}, Header End ", DateTime.Now));

                // body
                fileDataBody fileData = new fileDataBody(BODYTYPE.Body);
                fileData.EncodeDecode(ENCODEDECODE.Decode, dataEncode);
                if (fileData.m_eData != BODYTYPE.Body)
                {
                    throw new Exception("body not exist!!");
                }

                rtDataEnum.Error errorData = rtDataEnum.Error.Success;
                for (int i = 0; i < fileData.m_nCount; i++)
                {
                    fileDataProto fileProto = new fileDataProto();
                    fileProto.EncodeDecode(ENCODEDECODE.Decode, dataEncode);

                    // Any allocation error stops the whole load with an exception. Records
                    // allocated before it stay in the dictionaries.
                    rtData loadedData = Alloc(fileProto.m_eTable, fileProto.m_nIndex, out errorData);
                    if (loadedData == null)
                    {
                        switch (errorData)
                        {
                            case rtDataEnum.Error.TableNotFound:
                                throw new Exception(string.Format("Table Not Found: table({0}), index({1})", fileProto.m_eTable.ToString(), fileProto.m_nIndex));

                            case rtDataEnum.Error.DuplicatedIndex:
                                throw new Exception(string.Format("인덱스가 이미 존재합니다.: table({0}), index({1})", fileProto.m_eTable.ToString(), fileProto.m_nIndex));

                            case rtDataEnum.Error.AllocateDataFailed:
                                throw new Exception(string.Format("data alloc failed : table({0}), index({1})", fileProto.m_eTable.ToString(), fileProto.m_nIndex));
                            default:
                                throw new Exception(string.Format("Error invoked : error({0}), table({1}), index({2})", errorData, fileProto.m_eTable.ToString(), fileProto.m_nIndex));
                        }
                    }
                    loadedData.EncodeDecode(ENCODEDECODE.Decode, dataEncode);
                }

                m_listStrLog.Add(string.Format("TemplateLoad - {0}, Body End ", DateTime.Now));

                // link
                fileDataBody fileDataLink = new fileDataBody(BODYTYPE.Link);
                fileDataLink.EncodeDecode(ENCODEDECODE.Decode, dataEncode);
                if (fileDataLink.m_eData != BODYTYPE.Link)
                {
                    throw new Exception("link not exist!!");
                }
                m_listStrLog.Add(string.Format("TemplateLoad - {0},  Link({1}) Header End ", DateTime.Now, fileDataLink.m_nCount));

                // link header
                for (int i = 0; i < fileDataLink.m_nCount; i++)
                {
                    fileDataLinkShip fileLinkShip = new fileDataLinkShip();
                    fileLinkShip.EncodeDecode(ENCODEDECODE.Decode, dataEncode);

                    rtData dataShip = GetData(fileLinkShip.m_eTable, fileLinkShip.m_nIndex);
                    if (dataShip == null)
                    {
                        throw new Exception(string.Format("link ship not exist !! : table({0}), index({1})",
                           fileLinkShip.m_eTable.ToString(), fileLinkShip.m_nIndex));
                    }

                    for (int j = 0; j < fileLinkShip.m_sCount; j++)
                    {
                        fileDataLinkAnchor fileLinkAnchor = new fileDataLinkAnchor();
                        fileLinkAnchor.EncodeDecode(ENCODEDECODE.Decode, dataEncode);

                        rtData dataAnchor = GetData(fileLinkAnchor.m_eTable, fileLinkAnchor.m_nIndex);
                        if (dataAnchor == null)
                        {
                            throw new Exception(string.Format("link ship not exist !! : table({0}), index({1})",
                               fileLinkAnchor.m_eTable.ToString(), fileLinkAnchor.m_nIndex));
                        }

                        dataShip.AppendLinkData(fileLinkShip.m_strLinkname, dataAnchor);
                    }
                }
                m_listStrLog.Add(string.Format("TemplateLoad - {0}, Link End ", DateTime.Now));

                // footer
                fileDataFooter fileFooter = new fileDataFooter();
                fileFooter.EncodeDecode(ENCODEDECODE.Decode, dataEncode);
            }

            // Key-value and string-filter indexes are rebuilt only for non-language loads (see
            // PreProcessData).
            if (!PreProcessData(isLanguage))
                return false;

            m_listStrLog.Add(string.Format("TemplateLoad - {0}, PreProcessData End ", DateTime.Now));

            // Only the main data file marks the store as loaded. Language files can still be
            // loaded afterwards.
            if (!isLanguage)
                m_isLoaded = true;

            return true;
        }

        public bool SaveToBinary(string strFilename)
        {
            List<rtData> listBody = null;
            Dictionary<rtDataEnum.TABLE, List<rtData>> dicLanguage = null;
            List<rtDataLink> listLink = null;
            // Language tables go to their own files. Only non-language records and their links go
            // to the main file.
            GetBodyLanguageLink(out listBody, out dicLanguage, out listLink);

            // Generic class template data save
            SaveToBinary(strFilename, listBody, listLink);

            // Language template data save
            foreach (KeyValuePair<rtDataEnum.TABLE, List<rtData>> data in dicLanguage)
            {
                // The result of each write is ignored. This method returns true even when
                // verifying a written file fails.
                SaveToBinaryLanguage(strFilename, data.Key, data.Value);
            }

            return true;
        }

        bool SaveToBinary(string strFilename, List<rtData> listBody, List<rtDataLink> listLink)
        {
            using (rtDataEncodeDecode dataEncode = new rtDataEncodeDecode())
            {
                fileDataHeader fileHeader = new fileDataHeader();
                fileHeader.m_biVersion = theManagerData.theVersion_Data;
                fileHeader.m_strDate = DateTime.Now.ToString();
                fileHeader.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                // body
                fileDataBody fileBody = new fileDataBody(BODYTYPE.Body);
                fileBody.m_nCount = listBody.Count;
                fileBody.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                foreach (rtData data in listBody)
                {
                    fileDataProto fileProto = new fileDataProto();
                    fileProto.m_eTable = data.Table;
                    fileProto.m_nIndex = data.Index;
                    fileProto.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                    data.EncodeDecode(ENCODEDECODE.Encode, dataEncode);
                }

                // link
                fileDataBody fileDataLink = new fileDataBody(BODYTYPE.Link);
                // The link count is taken from listLink before any link is written.
                fileDataLink.m_nCount = listLink.Count;
                fileDataLink.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                foreach (rtDataLink data in listLink)
                {
                    fileDataLinkShip fileLinkShip = new fileDataLinkShip();
                    try
                    {
                        fileLinkShip.m_eTable = data.m_ownerData.Table;
                        fileLinkShip.m_nIndex = data.m_ownerData.Index;
                        fileLinkShip.m_strLinkname = data.m_strLinkname;
                        fileLinkShip.m_sCount = data.GetCount();
                        fileLinkShip.EncodeDecode(ENCODEDECODE.Encode, dataEncode);
                        data.EncodeDecodeAnchor(dataEncode);
                    }
                    catch (Exception ex)
                    {
                        npLogger.Error(string.Format("link Error : {0}", ex.Message));
                    }
                } // link end

                // footer
                fileDataFooter fileFooter = new fileDataFooter();
                fileFooter.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                byte[] buffer = null;
                int nSize = 0;
                dataEncode.GetEncodeInfo(out buffer, out nSize);

                SaveToFile(buffer, strFilename);
            }
            return true;
        }

        bool SaveToBinaryLanguage(string strFilename, rtDataEnum.TABLE eTableLanguage, List<rtData> listBody)
        {
            // Every occurrence of DefaultFileName in the path is replaced. For example, with
            // DefaultFileName "Template", "out/Template.bin" for LanguageKorean becomes
            // "out/Template_LanguageKorean.bin". LoadLanguageAll builds the same name.
            string strAppendName = theManagerData.DefaultFileName + "_" + eTableLanguage.ToString();
            strFilename = strFilename.Replace(theManagerData.DefaultFileName, strAppendName);
            using (rtDataEncodeDecode dataEncode = new rtDataEncodeDecode())
            {
                fileDataHeader fileHeader = new fileDataHeader();
                fileHeader.m_biVersion = theManagerData.theVersion_Data;
                fileHeader.m_strDate = DateTime.Now.ToString();
                fileHeader.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                // body
                fileDataBody fileBody = new fileDataBody(BODYTYPE.Body);
                fileBody.m_nCount = listBody.Count;
                fileBody.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                foreach (rtData data in listBody)
                {
                    fileDataProto fileProto = new fileDataProto();
                    fileProto.m_eTable = data.Table;
                    fileProto.m_nIndex = data.Index;
                    fileProto.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                    data.EncodeDecode(ENCODEDECODE.Encode, dataEncode);
                }

                // link
                fileDataBody fileDataLink = new fileDataBody(BODYTYPE.Link);
                // Language files carry an empty link section so LoadFromBinary's link-section
                // check still passes on them.
                fileDataLink.m_nCount = 0;
                fileDataLink.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                // footer
                fileDataFooter fileFooter = new fileDataFooter();
                fileFooter.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                byte[] buffer = null;
                int nSize = 0;
                dataEncode.GetEncodeInfo(out buffer, out nSize);

                SaveToFile(buffer, strFilename);
            }
            return true;
        }

        public bool SaveToFile(byte[] bufSrc, string strFileName)
        {
            // The file is written first and then read back and decrypted. Success is reported only
            // if the result equals the source bytes byte for byte. On a mismatch the written file
            // is left on disk.
            if (!EncypteFile(bufSrc, strFileName))
                return false;

            FileStream fs = File.Open(strFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            using (BinaryReader streamReader = new BinaryReader(fs))
            {
                int count = (int)streamReader.BaseStream.Length;

                byte[] bufDest = null;
                DecryptData(streamReader.ReadBytes(count), out bufDest);

                if (!bufDest.SequenceEqual(bufSrc))
                {
                    return false;
                }
            }

            fs.Close();
            return true;
        }

        /// <summary>
        /// File layout: signature | midPoint (4) | cipher length (4) | cipher[0, midPoint) | key
        /// length (4) | key | IV length (4) | IV | cipher[midPoint, end). Lengths use
        /// BitConverter's machine byte order. For example, a 32-byte signature, 100 cipher bytes,
        /// midPoint 40, a 32-byte key and a 16-byte IV give 32+4+4+40+4+32+4+16+60 = 196 bytes.
        /// </summary>
        bool EncypteFile(byte[] bufSrc, string strFileName)
        {
            byte[] bufKey = null;
            byte[] bufIV = null;
            CryptoAES.CreateKeyIV(out bufKey, out bufIV);
            byte[] bufEncrypt = CryptoAES.Encrypt(ref bufSrc, 0, bufSrc.Length, bufKey, bufIV);

            if (bufEncrypt == null)
                return false;

            using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                //CalcRandomMidPoint
                utilRandom random = new utilRandom();
                random.SetSeedFromSystemTime();
                // midPoint must stay within 0..bufEncrypt.Length for both partial writes of the
                // cipher to be valid. A new split point is drawn on every save.
                int midPoint = random.Next(0, bufEncrypt.Length);

                //Write signature to file
                byte[] bufSignature = System.Text.Encoding.UTF8.GetBytes(m_strSignature);
                fs.Write(bufSignature, 0, bufSignature.Length);

                //Write random mid-point to file [ 4 bytes ]
                byte[] bufMidPoint = BitConverter.GetBytes(midPoint);
                fs.Write(bufMidPoint, 0, bufMidPoint.Length);

                //Write total byte length to file [ 4 bytes ]
                byte[] bufTotalLength = BitConverter.GetBytes(bufEncrypt.Length);
                fs.Write(bufTotalLength, 0, bufTotalLength.Length);

                //Write encrypted data to file    ( first part )
                fs.Write(bufEncrypt, 0, midPoint);

                //Write length of Key [ 4 bytes ]
                byte[] bufKeyLength = BitConverter.GetBytes(bufKey.Length);
                fs.Write(bufKeyLength, 0, bufKeyLength.Length);

                //Write Key to file
                fs.Write(bufKey, 0, bufKey.Length);

                //Write length of IV [ 4 bytes ]
                byte[] bufIVLength = BitConverter.GetBytes(bufIV.Length);
                fs.Write(bufIVLength, 0, bufIVLength.Length);

                //Write IV to file
                fs.Write(bufIV, 0, bufIV.Length);

                //Write encrypted data to file    ( second part )
                fs.Write(bufEncrypt, midPoint, bufEncrypt.Length - midPoint);
            }
            return true;
        }

        /// <summary>
        /// Reads back the layout written by EncypteFile. A source shorter than the signature makes
        /// Array.Copy throw instead of returning false.
        /// </summary>
        public bool DecryptData(byte[] src, out byte[] dest)
        {
            dest = null;

            //Read Signature
            byte[] bufSignature = System.Text.Encoding.UTF8.GetBytes(m_strSignature);
            byte[] dstSignature = new byte[bufSignature.Length];
            Array.Copy(src, 0, dstSignature, 0, bufSignature.Length);

            if (!bufSignature.SequenceEqual(dstSignature))
                return false;

            // The first cipher part starts right after the signature and the two length fields, at
            // signature length + 8. For a 32-byte signature that is offset 40.
            int offset = bufSignature.Length;

            //Read random mid-point in encrypted data[ 4 bytes ]
            int midPoint = BitConverter.ToInt32(src, offset);
            offset += 4;

            //Read total byte length of encrypted data [ 4 bytes ]
            int totalLength = BitConverter.ToInt32(src, offset);
            offset += 4;

            //Mid-point == Length of encrypted data first part 
            int secondPosition = midPoint + offset;

            //Read length of Key [ 4 bytes ]
            int lengthKey = BitConverter.ToInt32(src, secondPosition);
            secondPosition += 4;

            //Read Key
            byte[] bufKey = new byte[lengthKey];
            Array.Copy(src, secondPosition, bufKey, 0, bufKey.Length);
            secondPosition += lengthKey;

            //Read length of IV [ 4 bytes ]
            int lengthIV = BitConverter.ToInt32(src, secondPosition);
            secondPosition += 4;

            //Read IV
            byte[] bufIV = new byte[lengthIV];
            Array.Copy(src, secondPosition, bufIV, 0, bufIV.Length);
            secondPosition += lengthIV;

            // The two cipher parts are joined back into one buffer. The second part is totalLength
            // - midPoint bytes long and starts right after the IV.
            byte[] bufWhole = new byte[totalLength];
            Array.Copy(src, offset, bufWhole, 0, midPoint);
            Array.Copy(src, secondPosition, bufWhole, midPoint, totalLength - midPoint);

            dest = nonstopCommon.Util.CryptoAES.Decrypt(ref bufWhole, 0, bufWhole.Length, bufKey, bufIV);
            if (dest == null)
                return false;

            return true;
        }

        public void GetBodyLanguageLink(out List<rtData> listBody, out Dictionary<rtDataEnum.TABLE, List<rtData>> dicLanguage, out List<rtDataLink> listLink)
        {
            listBody = new List<rtData>();
            dicLanguage = new Dictionary<rtDataEnum.TABLE, List<rtData>>();
            listLink = new List<rtDataLink>();

            foreach (KeyValuePair<rtDataEnum.TABLE, Dictionary<int, rtData>> dicTable in m_dicTable)
            {
                rtDataEnum.TABLE eTable = dicTable.Key;
                // Both bounds are exclusive, so LanguageBegin and LanguageMax themselves count as
                // ordinary tables.
                if (eTable > rtDataEnum.TABLE.LanguageBegin && eTable < rtDataEnum.TABLE.LanguageMax)
                {
                    List<rtData> listLanguage = new List<rtData>();
                    if (listLanguage == null)
                        return;

                    dicLanguage.Add(eTable, listLanguage);

                    foreach (KeyValuePair<int, rtData> data in dicTable.Value)
                    {
                        listLanguage.Add(data.Value);
                    }
                }
                else
                {
                    foreach (KeyValuePair<int, rtData> data in dicTable.Value)
                    {
                        listBody.Add(data.Value);
                        // Links are collected only from non-language records. Language files never
                        // carry links.
                        if (data.Value.GetLinks() == null)
                            continue;

                        foreach (KeyValuePair<string, rtDataLink> linkPair in data.Value.GetLinks())
                        {
                            listLink.Add(linkPair.Value);
                        }
                    }
                }
            }
        }

        public rtData GetData(rtDataEnum.TABLE eTable, int nIndex)
        {
            rtData data = null;
            long lProto = Macro.MakeLong((int)eTable, nIndex);
            if (!m_dicProto.TryGetValue(lProto, out data))
                return null;
            return data;
        }

        /// <summary>
        /// Finds records through their group key, so an index is found without knowing which table
        /// of the group holds it.
        /// </summary>
        public rtData GetData(rtDataEnum.GROUP eTableGroup, int nIndex)
        {
            rtData data = null;
            long lProto = Macro.MakeLong((byte)eTableGroup, nIndex);
            if (!m_dicProto.TryGetValue(lProto, out data))
                return null;
            return data;
        }

        public Dictionary<int, rtData> GetTable(rtDataEnum.TABLE eTable)
        {
            Dictionary<int, rtData> dicClass = null;
            if (!m_dicTable.TryGetValue(eTable, out dicClass))
                return null;
            return dicClass;
        }

        public Dictionary<int, rtData> GetTable(rtDataEnum.GROUP eTableGroup)
        {
            Dictionary<int, rtData> dicGroup = null;
            if (!m_dicGroup.TryGetValue(eTableGroup, out dicGroup))
                return null;
            return dicGroup;
        }

        bool PreProcessData(bool isLanguage)
        {
            if (isLanguage)
                return true;

            // Without a KeyValue table this returns early, and the string-filter index is not
            // built either.
            Dictionary<int, rtData> dic = GetTable(rtDataEnum.TABLE.KeyValue);
            if (dic == null)
                return true;

            m_dicKeyValueStore.Clear();
            foreach (KeyValuePair<int, rtData> pair in dic)
            {
                rtDataKeyValue data = (rtDataKeyValue)pair.Value;
                // Key-value keys must be unique across the table. A duplicate stops the load with
                // an exception.
                if (m_dicKeyValueStore.ContainsKey(data.m_strKey))
                {
                    throw new Exception(string.Format("PreProcessData, duplicated key({0})", data.m_strKey));
                }

                m_dicKeyValueStore.Add(data.m_strKey, data);
            }

            Dictionary<int, rtData> dic1 = GetTable(rtDataEnum.TABLE.StringFilter);
            if (dic1 == null)
                return true;

            foreach (KeyValuePair<int, rtData> pair in dic1)
            {
                rtDataStringFilter data = (rtDataStringFilter)pair.Value;
                // Trimming happens only when the first space is past index 0. A key whose first
                // character is a space is left untrimmed.
                if (data.m_strKey.IndexOf(" ") > 0)
                {
                    data.m_strKey = data.m_strKey.Trim();
                }
                // ToLower uses the current culture. Keys that match after trimming and lowercasing
                // count as duplicates and throw.
                data.m_strKey = data.m_strKey.ToLower();
                if (m_dicStringFilter.ContainsKey(data.m_strKey))
                {
                    throw new Exception(string.Format("PreProcessData, duplicated key({0})", data.m_strKey));
                }

                m_dicStringFilter.Add(data.m_strKey, data.m_eFilter);
            }

            return true;
        }

        /// <summary>
        /// Adds the filter entries of an already loaded table to the shared filter index. Unlike
        /// PreProcessData, keys are neither trimmed nor lowercased. A key already present makes Add
        /// throw.
        /// </summary>
        public bool SetStringFiltering(rtDataEnum.TABLE eTableStringFiltering)
        {
            string strKey = string.Empty;
            CommDefine.StringFilter nValue = CommDefine.StringFilter.None;
            try
            {
                Dictionary<int, rtData> dic = null;
                if (!m_dicTable.TryGetValue(eTableStringFiltering, out dic))
                {
                    throw new Exception("해당 문자열 필터링파일을 먼저 로딩하세요");
                }

                if (dic == null)
                {
                    throw new Exception("해당 문자열 필터링파일을 먼저 로딩하세요");
                }

                foreach (KeyValuePair<int, rtData> data in dic)
                {
                    rtDataStringFilter Stringdata = (rtDataStringFilter)data.Value;
                    // Any space past the first character rejects the table. Entries added before
                    // the rejected one stay in m_dicStringFilter.
                    if (Stringdata.m_strKey.IndexOf(" ") > 0)
                    {
                        throw new Exception("키 문자열에 공백이 포함되어 있습니다.");
                    }
                    strKey = Stringdata.m_strKey;
                    nValue = Stringdata.m_eFilter;
                    m_dicStringFilter.Add(Stringdata.m_strKey, Stringdata.m_eFilter);
                }
            }
            catch (Exception e)
            {
                // All failures are rethrown with the last key and value read. For a rejected space
                // that is the previous entry; for a duplicate it is the failing one.
                throw new Exception(string.Format("message : {0}, Key : {1}, Value : {2}", e.Message, strKey, nValue));
            }
            return true;
        }

        /// <summary>
        /// Returns the live index, so changes made by the caller affect filtering. The result is
        /// null only after UnInit.
        /// </summary>
        public SortedDictionary<string, CommDefine.StringFilter> LoadStringFiltering()
        {
            if (m_dicStringFilter == null)
                return null;

            return m_dicStringFilter;
        }

        public SortedDictionary<string, CommDefine.StringFilter> DumpWithTrim()
        {
            if (m_dicStringFilter == null)
                return null;

            SortedDictionary<string, CommDefine.StringFilter> dicStringFilter = new SortedDictionary<string, CommDefine.StringFilter>();
            foreach (KeyValuePair<string, CommDefine.StringFilter> pair in m_dicStringFilter)
            {
                // Every whitespace character is removed. Two keys that differ only in whitespace
                // collide, and Add throws ArgumentException.
                string strKey = System.Text.RegularExpressions.Regex.Replace(pair.Key, @"[\s]", "");
                dicStringFilter.Add(strKey, pair.Value);
            }

            return dicStringFilter;
        }

        /// <summary>
        /// Used after SetLanguage. A missing key returns the key itself, so missing translations
        /// show up as raw keys.
        /// </summary>
        public string GetLanguageByKey(string strKey)
        {
            if (m_eCurrentLanguage == rtDataEnum.TABLE.None)
                return strKey + " : must call SetLanguage(only client)";

            string strValue = null;
            if (!m_dicLanguageCurrent.TryGetValue(strKey, out strValue))
            {
                return strKey;
            }

            return strValue;
        }

        public string GetLanguageByKey(rtDataEnum.TABLE eLanaguage, string strKey)
        {
            if (m_dicLanguageAll == null)
                return "must call LoadLanguageAll(only server)";

            string strValue = null;
            // Entries are stored as "<key>_<language table>", for example "Title_LanguageKorean",
            // matching the keys built in LoadLanguageAll.
            if (!m_dicLanguageAll.TryGetValue(string.Format("{0}_{1}", strKey, eLanaguage), out strValue))
                return strKey;

            return strValue;
        }

        // runtime method
        public bool SetLanguage(rtDataEnum.TABLE eTableLanguage)
        {
            string strKey = string.Empty;
            string strValue = string.Empty;
            int nIndex = 0;
            try
            {
                // Selecting the active language again is a no-op, and the table is not looked up.
                if (m_eCurrentLanguage == eTableLanguage)
                    return true;

                // Only tables below LanguageBegin are rejected here. The table must also have been
                // loaded, or the lookup below throws.
                if (eTableLanguage < rtDataEnum.TABLE.LanguageBegin)
                {
                    throw new Exception("입력한 테이블이 언어가 아닙니다.");
                }

                m_dicLanguageCurrent.Clear();
                Dictionary<int, rtData> dic = null;
                if (!m_dicTable.TryGetValue(eTableLanguage, out dic))
                {
                    throw new Exception("해당 언어파일을 먼저 로딩하세요");
                }

                foreach (KeyValuePair<int, rtData> data in dic)
                {
                    // A record that is not an rtDataLanguage gives null here, and the next line
                    // throws. A duplicate key also throws in Add.
                    rtDataLanguage lanData = data.Value as rtDataLanguage;
                    nIndex = lanData.Index;
                    strKey = lanData.m_strKey;
                    strValue = lanData.m_strValue;
                    m_dicLanguageCurrent.Add(lanData.m_strKey, lanData.m_strValue);
                }

                // The language table is dropped after being copied, so switching back to it later
                // needs its file loaded again. Its m_dicProto entries stay in place.
                m_dicTable.Remove(eTableLanguage);
                m_eCurrentLanguage = eTableLanguage;
            }
            catch (Exception e)
            {
                // Placeholder {3} is nIndex, so the message reads index, key and value of the last
                // record read.
                throw new Exception(string.Format("message : {0}, Index : {3}, Key : {1}, Value : {2}", e.Message, strKey, strValue, nIndex));
            }
            return true;
        }

        // only for server
        public bool LoadLanguageAll(string strFilePath)
        {
            // Loads every language at once for lookups by language. It can run only once per
            // instance.
            if (m_dicLanguageAll != null)
            {
                npLogger.Error("already loaded langugae all");
                return false;
            }


            m_dicLanguageAll = new Dictionary<string, string>();
            for (rtDataEnum.TABLE eTable = rtDataEnum.TABLE.LanguageEnglish; eTable < rtDataEnum.TABLE.LanguageMax; eTable++)
            {
                // strFilePath is concatenated directly, so it must end with a path separator. The
                // name matches what SaveToBinaryLanguage writes.
                string strFilename = string.Format("{0}{1}_{2}.{3}", strFilePath, theManagerData.DefaultFileName, eTable, theManagerData.DefaultFileExt);

                if (!LoadFromFile(strFilename, true))
                    return false;

                Dictionary<int, rtData> dic = GetTable(eTable);
                if (dic == null)
                    return false;

                foreach (rtDataLanguage lan in dic.Values)
                {
                    // The same key twice within one language makes Add throw.
                    m_dicLanguageAll.Add(string.Format("{0}_{1}", lan.m_strKey, eTable), lan.m_strValue);
                }
            }
            return true;
        }

        public rtDataEnum.TABLE GetCurrentLanguage()
        {
            return m_eCurrentLanguage;
        }

        // TemplatePatch
        protected Dictionary<rtDataEnum.TABLE, rtDataPatch> m_dicPatch = new Dictionary<rtDataEnum.TABLE, rtDataPatch>();

        /// <summary>
        /// Overrides register patchable tables in m_dicPatch. PatchData refuses tables not
        /// registered here.
        /// </summary>
        public virtual bool InitPatch()
        {
            return true;
        }

        /// <summary>
        /// 외부에서 해당 테이블 TemplatePatch를 수행합니다.
        /// </summary>
        /// <param name="eTable">수행할 테이블명 ITEM_PATCH등의 테이블 name은 아닙니다. 예 : rtDataEnum.TABLE-GameItem</param>
        /// <param name="lVersion">현재 elf 버전과 비교해서, 패치를 수행할지 결정합니다.</param>
        /// <param name="listData">테이블 데이터 전체 덮어쓰기</param>
        /// <returns>true : 정상 또는 이미 같거나 최신 버전, false : 에러</returns>
        public bool PatchData(rtDataEnum.TABLE eTable, long lVersion, List<rtData> listData)
        {
            if (listData == null) return false;

            rtDataPatch dataPatch = null;
            if (!m_dicPatch.TryGetValue(eTable, out dataPatch))
                return false;

            // Only strictly newer versions are applied. An equal or older version counts as
            // success without touching data.
            if (dataPatch.m_lVersion >= lVersion)
                return true;

            // 각 테이블별 Data검사
            if (!dataPatch.CheckData(listData))
                return false;

            // 기존의 table이 신규데이터가 다르면, 교체해준다.
            foreach (rtData newData in listData)
            {
                rtData data = GetData(newData.Table, newData.Index);
                if (data == null)
                {
                    // Records missing from the store are created only for tables that allow
                    // appending. Otherwise they are logged and skipped.
                    if (!dataPatch.IsAppendable())
                    {
                        npLogger.Error("relation template data patch is invalid - table:{0}, index:{1}", newData.Table, newData.Index);
                        continue;
                    }

                    rtDataEnum.Error errorData = rtDataEnum.Error.Success;
                    data = Alloc(newData.Table, newData.Index, out errorData);
                    if (data == null || errorData != rtDataEnum.Error.Success)
                        return false;
                }

                // A failure part way leaves earlier records already patched, and the stored
                // version and list unchanged.
                if (!data.PatchData(newData))
                    return false;
            }

            // The incoming list is kept so PatchDumpBinary can send the same records on.
            dataPatch.m_listData = listData;
            dataPatch.m_lVersion = lVersion;
            return true;
        }

        public bool PatchData(rtDataEnum.TABLE eTable, long lVersion, byte[] data)
        {
            List<rtData> listData = null;

            using (rtDataEncodeDecode dataEncode = new rtDataEncodeDecode())
            {
                // 버퍼 셋팅
                dataEncode.SetDecodeBuffer(data, data.Length);

                fileDataBody fileBody = new fileDataBody(BODYTYPE.Body);
                fileBody.EncodeDecode(ENCODEDECODE.Decode, dataEncode);

                for (int i = 0; i < fileBody.m_nCount; i++)
                {
                    fileDataProto fileProto = new fileDataProto();
                    fileProto.EncodeDecode(ENCODEDECODE.Decode, dataEncode);

                    // Decoded records are detached copies. They reach the store only through
                    // data.PatchData in the list overload.
                    rtData loadedData = AllocOnly(fileProto.m_eTable, fileProto.m_nIndex);
                    if (loadedData == null)
                        return false;

                    loadedData.PatchData(ENCODEDECODE.Decode, dataEncode);

                    // An empty body leaves listData null, which the list overload rejects with
                    // false.
                    listData = listData ?? new List<rtData>();
                    listData.Add(loadedData);
                }
            }

            return PatchData(eTable, lVersion, listData);
        }

        /// <summary>
        /// Produces only a body section with no header, footer or encryption, in the form
        /// PatchData(byte[]) decodes. The result is null if no patch has been applied to the table.
        /// </summary>
        public byte[] PatchDumpBinary(rtDataEnum.TABLE eTable)
        {
            rtDataPatch patchData = null;
            if (!m_dicPatch.TryGetValue(eTable, out patchData))
                return null;

            if (patchData.m_listData == null || patchData.m_listData.Count == 0)
                return null;

            byte[] dataBuf = null;
            int dataSize = 0;
            using (rtDataEncodeDecode dataEncode = new rtDataEncodeDecode())
            {
                // body
                fileDataBody fileBody = new fileDataBody(BODYTYPE.Body);
                fileBody.m_nCount = patchData.m_listData.Count;
                fileBody.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                foreach (rtData data in patchData.m_listData)
                {
                    fileDataProto fileProto = new fileDataProto();
                    fileProto.m_eTable = data.Table;
                    fileProto.m_nIndex = data.Index;
                    fileProto.EncodeDecode(ENCODEDECODE.Encode, dataEncode);

                    data.PatchData(ENCODEDECODE.Encode, dataEncode);
                }

                dataEncode.GetEncodeInfo(out dataBuf, out dataSize);
            }

            return dataBuf;
        }

        public long PatchVersionGet(rtDataEnum.TABLE eTable)
        {
            rtDataPatch patchData = null;
            // Tables not registered for patching report version 0.
            if (!m_dicPatch.TryGetValue(eTable, out patchData))
                return 0;

            return patchData.m_lVersion;
        }
        #region added elf

        public rtDataKeyValue GetKeyValue(string strKey)
        {
            rtDataKeyValue data = null;
            if (!m_dicKeyValueStore.TryGetValue(strKey, out data))
                return null;
            return data;
        }

        /// <summary>
        /// A missing key returns 0 and sets m_boolHasError. Only these accessors set that flag, and
        /// nothing in this class clears it.
        /// </summary>
        public double AsDouble(string strKey)
        {
            rtDataKeyValue data = GetKeyValue(strKey);
            if (data == null)
            {
                m_boolHasError = true;
                return 0;
            }

            return data.m_dValue;
        }

        public string AsString(string strKey)
        {
            rtDataKeyValue data = GetKeyValue(strKey);
            if (data == null)
            {
                m_boolHasError = true;
                return string.Empty;
            }

            return data.m_strValue;
        }

        public int AsInt(string strKey)
        {
            // The double is truncated toward zero: 2.9 becomes 2 and -2.9 becomes -2.
            return (int)AsDouble(strKey);
        }
        public byte AsByte(string strKey)
        {
            return (byte)AsDouble(strKey);
        }
        public short AsShort(string strKey)
        {
            return (short)AsDouble(strKey);
        }

        /// <summary>
        /// Reports false if any AsDouble or AsString lookup missed at any point during this
        /// instance's lifetime, not only during the last load.
        /// </summary>
        public bool InitializeKeyValue(bool isLanguage)
        {
            if (isLanguage)
                return true;

            return !m_boolHasError;
        }

        #endregion
    }
}
