/*
 * Checks chat text and nicknames against a table of words, each tagged with a StringFilter kind
 * and looked up by lowercase, whitespace-free text. Awake passes the table to Init, which records
 * the shortest key length and marks the manager ready; searches return nothing until then.
 * FindBannedWord is the shared scanner. ReplaceSlangWord calls it repeatedly to mask slang, and
 * CheckValidNickName calls it after its character checks.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Security.Cryptography;
using nonstopCommon.Data;

public class BannedWordManager : UnitySingleton<BannedWordManager>
{
	// Public
	public enum eInvalidName
	{
		InvalidName_None = 0,
		InvalidName_FirstCharNumeric = 1,
		InvalidName_BannedWord,
		InvalidName_SpecialChar,
		InvalidName_AllNumeric
	}
	
	//Private
	private				int				m_minBannedWordLength;
	private				int				m_maxBannedWordLength;

	private SortedDictionary<string, nonstopCommon.CommDefine.StringFilter>	m_TrimdicSlangs = new SortedDictionary<string, nonstopCommon.CommDefine.StringFilter>();
	private bool		m_initialized		= false;


	#region MonoBehaviour

	void Awake()
	{
		Init(NonStopDataManager.GetMethod().DumpWithTrim());
	}
	#endregion // MonoBehaviour

	public void Init(SortedDictionary<string, nonstopCommon.CommDefine.StringFilter> sortedTrimCubeBannedWord)
	{
		foreach(KeyValuePair<string, nonstopCommon.CommDefine.StringFilter> bannedWord in sortedTrimCubeBannedWord)
		{
			if(string.IsNullOrEmpty(bannedWord.Key)==true)
				continue;
			
			// A zero minimum means no key has been seen yet, so the first non-empty key sets it.
			if(bannedWord.Key.Length < m_minBannedWordLength || m_minBannedWordLength == 0)		// 최대, 최소값찾기
				m_minBannedWordLength	= bannedWord.Key.Length;
			
			if(bannedWord.Key.Length > m_maxBannedWordLength)
				m_maxBannedWordLength	= bannedWord.Key.Length;
		}
		// The caller's dictionary object itself becomes the table, so later changes made to it by
		// the caller are seen here.
		m_TrimdicSlangs				= sortedTrimCubeBannedWord;
		m_initialized				= true;
	}


	//검색
	public string FindBannedWord(string msg, bool findSlangOnly)
	{
		if(m_initialized==false)
			return string.Empty;

		if(string.IsNullOrEmpty(msg))
			return string.Empty;
		
		//주어진 문자열 길이가 제일 짧은 금지어보다 작으면 스킵
		if(msg.Length < m_minBannedWordLength)
			return string.Empty;

		int strLength = msg.Length;
		
		int iMin = m_minBannedWordLength;
		int iMax = msg.Length;
		
		// Windows grow from the shortest key length up to the whole message, so the shortest match
		// wins, and the leftmost among equals; e.g. with key "ab" in "a b", the windows "a " and "
		// b" melt to "a" and "b", then "a b" melts to "ab" and "a b" is returned.
		for(int i = iMin; i <= iMax; i++)
		{
			int roopCnt   = strLength - i;
			for(int j = 0; j <= roopCnt; j++)	//글자끊는 횟수
			{
				string substring = msg.Substring(j, i);
				string melted    = meltString(substring).ToLower();

				if(string.IsNullOrEmpty(melted)==true)	//검색단어가 공백 혹은 쓰레기값
				{
					if(findSlangOnly==true)
						continue;				//슬랭인 경우 목적에 부합치 않음으로 continue
				}
				if(m_TrimdicSlangs.ContainsKey(melted))
				{
					// In slang-only mode, keys of other kinds are skipped so the scan keeps
					// looking.
					if(findSlangOnly==true&&m_TrimdicSlangs[melted]!=nonstopCommon.CommDefine.StringFilter.SlangWord)
						continue;
					else
						return substring;	// BFT_BANNED || BFT_TOPICAL
				}				
			}
		}
		return string.Empty;//err
	}

	//Slang Word 처리
	public string ReplaceSlangWord(string msg,  string replaceStr)
	{
		// Each pass masks every copy of the match and rescans from the start until no slang
		// remains.
		for(string found = FindBannedWord(msg, true); string.IsNullOrEmpty(found)==false; found = FindBannedWord(msg, true))		// 금지어가 존재하면 루프
		{
			string replacedStr = string.Empty;
			// One replaceStr is added per non-space char, so found "a b" with "*" becomes "**".
			for(int i = 0; i < found.Length; i++)
			{
				if(found[i].Equals(' ') == false)
				{
					replacedStr += replaceStr;
				}
			}
			msg = msg.Replace(found, replacedStr);
		}
		return msg;
	}

	public eInvalidName CheckValidNickName(string name)
	{
		// An empty or null name passes every check and returns InvalidName_None.
		if(name == null)
			name	= string.Empty;

		if (Regex.IsMatch(name, "^\\d"))							// 첫글자 숫자
			return eInvalidName.InvalidName_FirstCharNumeric;

		// Checks run in order, so a name starting with a digit is reported as such even if it also
		// has disallowed characters.
		if (Regex.IsMatch(name, @"[^\u0030-\u0039\u0041-\u005A\u0061-\u007A\u1100-\u11FF\uA960-\uA97F\uAC00-\uD7AF\uD7B0-\uD7FF\u3040-\u309F\u30A0-\u30FF\u4E00-\u9FFF\uF900-\uFAFF]"))		// 숫자, 영어소,대문자, 한글, 한자, 한글자모영역 등은 통과
			return eInvalidName.InvalidName_SpecialChar;

		// Any table kind counts here, not only slang.
		if (string.IsNullOrEmpty(FindBannedWord(name, false)) == false)				// 금지어찾기
			return eInvalidName.InvalidName_BannedWord;

		return eInvalidName.InvalidName_None;
	}


	// helper

	//이상한 모양으로 샤용해서 저런소리하는 놈들을 위해 공백 무시해버림

	string meltString(string str)
	{
		// Removes all whitespace so spaced-out words still match their key.
		string returnString=Regex.Replace(str, @"[\s]", string.Empty);

		return returnString;
	}

	void addBannedWord(string bannedWord, nonstopCommon.CommDefine.StringFilter bwt)
	{
		if(string.IsNullOrEmpty(bannedWord))
			return;
		
		if(bwt == nonstopCommon.CommDefine.StringFilter.None)
			return;

		if(m_TrimdicSlangs.ContainsKey(bannedWord))
			return;
		
		// Stored lowercased to match the lowercased lookup in FindBannedWord.
		m_TrimdicSlangs.Add(bannedWord.ToLower(), bwt);							// 추가
		
		if(bannedWord.Length < m_minBannedWordLength)							// 최대, 최소값찾기
			m_minBannedWordLength = bannedWord.Length;
		
		if(bannedWord.Length > m_maxBannedWordLength)
			m_maxBannedWordLength = bannedWord.Length;
	}

}
