/*
 * Event visibility values start at 1, so zero names no member.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1,
		Revealed = 2
	}
}
