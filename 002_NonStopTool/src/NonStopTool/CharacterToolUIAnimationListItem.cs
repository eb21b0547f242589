/*
 * One row of the animation list, bound to an AniInfo. It shows a loop marker and an editable blend
 * time, and edits to the blend field write straight back into that AniInfo.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUIAnimationListItem : UIListItemBase
    {
        public UIInput m_inputBlend;
        public GameObject m_objLoop;

        private AniInfo m_AniInfo;

        protected override void Start()
        {
            // Blanks the row only if SetAnimationInfo has not run yet, so a row filled before
            // Start keeps its values.
            if (m_AniInfo == null)
            {
                m_inputBlend.label.text = string.Empty;
                m_objLoop.SetActive(false);
            }
        }

        public void SetAnimationInfo(AniInfo aniInfo)
        {
            m_AniInfo = aniInfo;

            if (aniInfo.m_bLoop == true)
            {
                m_objLoop.SetActive(true);
            }
            else
            {
                m_objLoop.SetActive(false);
            }

            m_inputBlend.value = aniInfo.m_fBlendTime.ToString();
        }

        public AniInfo GetAniInfo()
        {
            return m_AniInfo;
        }

        public void OnChangeBlendTime()
        {
            // Writes into the bound AniInfo object itself, so any other holder of the same
            // reference sees the new blend time.
            m_AniInfo.m_fBlendTime = m_inputBlend.value.ToFloat();
        }
    }
}
