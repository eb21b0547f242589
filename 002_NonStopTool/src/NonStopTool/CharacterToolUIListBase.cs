/*
 * Base for the character tool's list panels; it keeps the manager handed to Init after the base
 * list has initialised.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUIListBase : ToolUIListBase
    {
        protected CharacterToolUIManager m_UIManager    = null;

        public virtual void Init(CharacterToolUIManager ui)
        {
            base.Init();

            m_UIManager = ui;
        }
    }
}
