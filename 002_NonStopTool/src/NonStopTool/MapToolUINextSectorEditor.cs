/*
 * Component whose SetOwner method accepts a MapToolUISectorEditor as its owner.
 */
using UnityEngine;

namespace NonStopTool
{
    public class MapToolUINextSectorEditor : MonoBehaviour
    {
        public void SetOwner(MapToolUISectorEditor owner)
        {
        }
    }
}
