/*
 * Value row for a Vector3. The base setter stores the owner and the optional list of choices, then
 * each component is written as text into its own input field.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
    public class CharacterToolUIEventVector3ValueItem : CharacterToolUIEventValueItem
    {
        public UIInput m_EventXValue;
        public UIInput m_EventYValue;
        public UIInput m_EventZValue;

        public void SetEventValue(Vector3 vValue, CharacterToolUIEventViewer owner, List<string> listItems = null)
        {
            // Because the first argument is a string, this calls the base string overload rather
            // than recursing into this method.
            SetEventValue(string.Empty, owner, listItems);

            m_EventXValue.value = vValue.x.ToString();
            m_EventYValue.value = vValue.y.ToString();
            m_EventZValue.value = vValue.z.ToString();
        }
    }
}
