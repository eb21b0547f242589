/*
 * Describes one league as a record that can be turned into JSON: its type, four code strings
 * (private and public, each with a Dev variant), show, start and end times, an ID and a name.
 * JsonEncode adds these fields to the base class's m_JsonObject. JsonDecode runs the base decode
 * first, then reads each field back and passes the three times through
 * TelrariaFuntion.SetUtcDateTime. The score lists are not part of the JSON. LeagueGoalData adds a
 * second pair of codes and a second score list, reports two rankings, and chooses the list by
 * index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json.Linq;

public class LeagueData :	SerializerJson
{
	/// <summary>
	/// Stored in JSON as its enum name string and read back through ToEnum.
	/// </summary>
	public LeagueType 		leaguType;
	public string			privateCode;
	public string			publicCode;
	public string			privateCodeDev;
	public string			publicCodeDev;
	public DateTime			showDateTime;
	public DateTime 		startDateTime;
	public DateTime 		endDateTime;

	public string			strLeagueID;
	public string			strLeagueName;

	/// <summary>
	/// Neither this field nor listLeagueScore is written by JsonEncode or read by JsonDecode.
	/// </summary>
	public stLeagueScore 				myLeagueScore;
	public List<stLeagueScore> 			listLeagueScore = new List<stLeagueScore>();

	public LeagueData() {
	}

	/// <summary>
	/// The number of score lists that GetLeagueScore serves. The base class has one.
	/// </summary>
	public virtual int GetRankingCount(){
		return 1;
	}

	/// <summary>
	/// Ignores n and returns listLeagueScore for any index.
	/// </summary>
	public virtual List<stLeagueScore> GetLeagueScore(int n){
		return listLeagueScore;
	}


	protected override JObject JsonEncode ()
	{
		// LeagueGoalData calls this method first and then adds its own keys, so key names here
		// must not clash with "privateCodeGoal" or "publicCodeGoal".
		m_JsonObject.Add("leagueType"			, leaguType.ToString());
		m_JsonObject.Add("privateCode"			, privateCode);
		m_JsonObject.Add("publicCode"			, publicCode);
		m_JsonObject.Add("privateCodeDev"		, privateCodeDev);
		m_JsonObject.Add("publicCodeDev"		, publicCodeDev);
		m_JsonObject.Add("showDateTime"			, showDateTime);
		m_JsonObject.Add("startDateTime"		, startDateTime);
		m_JsonObject.Add("endDateTime"			, endDateTime);
		m_JsonObject.Add("strLeagueID"			, strLeagueID);
		m_JsonObject.Add("strLeagueName"		, strLeagueName);

		return m_JsonObject;
	}
	
	protected override bool JsonDecode (string str)
	{
		// If the base decode fails, the method returns before any field is assigned.
		bool isSuccess = base.JsonDecode (str);
		if (isSuccess == false) {
			return false;
		}
		
		string strTemp = string.Empty;
		// The type is read into a temporary string first, because the field holds an enum rather
		// than text.
		GetJsonObejctValue("leagueType", ref strTemp);
		leaguType = strTemp.ToEnum<LeagueType>();
		GetJsonObejctValue("privateCode", ref privateCode);
		GetJsonObejctValue("publicCode", ref publicCode);
		GetJsonObejctValue("privateCodeDev", ref privateCodeDev);
		GetJsonObejctValue("publicCodeDev", ref publicCodeDev);
		
		// The dates are read raw here and changed in place by the SetUtcDateTime calls below.
		GetJsonObejctValue("showDateTime", ref showDateTime);
		GetJsonObejctValue("startDateTime", ref startDateTime);
		GetJsonObejctValue("endDateTime", ref endDateTime);
 
        /// 시간보정
        showDateTime = TelrariaFuntion.SetUtcDateTime(showDateTime);
        startDateTime = TelrariaFuntion.SetUtcDateTime(startDateTime);
        endDateTime = TelrariaFuntion.SetUtcDateTime(endDateTime);

		GetJsonObejctValue("strLeagueID", ref strLeagueID);
		GetJsonObejctValue("strLeagueName", ref strLeagueName);

		return true;
	}
}

public class LeagueGoalData : LeagueData {
	public string			privateCodeGoal;
	public string			publicCodeGoal;

	public List<stLeagueScore> 			listLeagueScoreGoal = new List<stLeagueScore>();

	public LeagueGoalData() {
	}
	
	/// <summary>
	/// Index 0 gives listLeagueScore and index 1 gives listLeagueScoreGoal.
	/// </summary>
	public override int GetRankingCount(){
		return 2;
	}
	
	public override List<stLeagueScore> GetLeagueScore(int n){
		// Only n == 1 selects the goal list. Any other value, including 0, 2 or a negative number,
		// falls through to the base list.
		if( n == 1 )
			return listLeagueScoreGoal;
		return base.GetLeagueScore(n);
	}

	protected override JObject JsonEncode ()
	{
		// The base return value is dropped. The base call fills the shared m_JsonObject, which
		// this method then extends.
		base.JsonEncode ();
		m_JsonObject.Add("privateCodeGoal"			, privateCodeGoal);
		m_JsonObject.Add("publicCodeGoal"			, publicCodeGoal);
		
		return m_JsonObject;
	}
	
	protected override bool JsonDecode (string str)
	{
		// The common fields are decoded first. If that fails, the goal codes keep their previous
		// values.
		bool isSuccess = base.JsonDecode (str);
		if (isSuccess == false) {
			return false;
		}

		GetJsonObejctValue("privateCodeGoal", ref privateCodeGoal);
		GetJsonObejctValue("publicCodeGoal", ref publicCodeGoal);

		return true;
	}
}
