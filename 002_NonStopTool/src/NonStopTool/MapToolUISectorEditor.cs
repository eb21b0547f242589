/*
 * Sector editor window that adds no members beyond those MapToolUIBase provides.
 */
using UnityEngine;

namespace NonStopTool
{
    public class MapToolUISectorEditor : MapToolUIBase
    {
        
    }
}
