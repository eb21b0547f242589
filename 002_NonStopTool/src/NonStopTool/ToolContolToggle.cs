/*
 * Toggle that shows its input object while selected and hides it otherwise, and carries an
 * EditState value.
 */
using UnityEngine;

namespace NonStopTool
{
    public class ToolContolToggle : NUIToggle
    {
        public EditState    m_EditState = EditState.ES_NONE;
        public GameObject   m_objInput  = null;

		public override void ChangeToggle(bool bSelect)
		{
			base.ChangeToggle (bSelect);

            //현재 선택된 input활설화
            RUITools.SetActive(m_objInput, bSelect);
		}
    }
}
