/*
 * Base for tool panels; Init stores the manager that derived panels send their requests to.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUIBase : UIBase
    {
        protected CharacterToolUIManager m_UIManager;

        // Use this for initialization
        virtual public void Init(CharacterToolUIManager ui)
        {
            m_UIManager = ui;
        }
    }
}
