/*
 * Parses a JSON string holding a "listLeagueData" array and replaces the contents of the caller's
 * list with one LeagueData per element. An element whose leagueType is League_Goal becomes a
 * LeagueGoalData.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class loaderLeagueData : SerializerJson
{
	public loaderLeagueData(){
	}

	public void StartLoadData( List<LeagueData> listData, string strData)
	{
		StartJsonDecode (strData);
		var arr = GetJsonArrayValue("listLeagueData");

		listData.Clear ();
		for (int i = 0; i < arr.Count; i++) {
			JObject json = JObject.Parse( arr[i].ToString() );
			// leagueType is read here only to choose the class. Each object then decodes its whole
			// element itself.
			string strType = json.GetValue("leagueType").ToString();
			LeagueType type = strType.ToEnum<LeagueType>();
			LeagueData data = null;
			if( type == LeagueType.League_Goal ){
				data = new LeagueGoalData();
			}else{
				data = new LeagueData();
			}
			data.StartJsonDecode( arr[i].ToString() );

			listData.Add( data );
		}

	}
}
