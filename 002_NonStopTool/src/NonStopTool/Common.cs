/*
 * Declares the callback signatures, a touch state and a file record shared by the tool code; every
 * delegate returns void and receives the one or two values an event passes on.
 */
using UnityEngine;

namespace NonStopTool
{
	public delegate void NonStopEventListenerNextSpawnGroupIconParam(MapToolUIGroupNextIcon group);
	public delegate void NonStopEventListenerCharacterToolUIEventParam(CharacterToolUIEvent uiEvent);
	public delegate void NonStopEventListenerEditControlParam(EditState editState);
	public delegate void NonStopEventListenerFileInfo(stFileItem fileInfo);
	public delegate void NonStopEventListenerSapwnParam(Spawn spawn);
	public delegate void NonStopEventListenerSpawnGroupParam(SpawnGroup group);
	public delegate void NonStopEventListenerStringStringParam(string str1, string str2);
	public delegate void NonStopEventListenerStringFloatParam(string str, float f);
	
	public enum TouchState
	{
		/// <summary>
		/// TS_NONE is the zero value, so a TouchState field that was never assigned reads as
		/// TS_NONE.
		/// </summary>
		TS_NONE,
		TS_DOWN,
		TS_UP
	};

	/// <summary>
	/// A value type, so each NonStopEventListenerFileInfo call gets its own copy of the name and
	/// path.
	/// </summary>
	public struct stFileItem
	{
		public string strFileName;
		public string strFilePath;
	};
}
