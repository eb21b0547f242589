/*
 * Holds an array of toggle buttons on a list panel.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUICameraViewToggle : CharacterToolUIListBase
    {
        public NUIToggle[] m_btnToggles;

        public void ChangeToggle(NUIToggle change)
        {

        }
    }
}
