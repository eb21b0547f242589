/*
 * Attendance button whose marker check does nothing, so only SetActiveNewIcon changes the marker.
 */
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;

public class UIMenuAttendance : UIBaseMenu
{
    protected override void CheckNewIcon()
    {

    }
}
