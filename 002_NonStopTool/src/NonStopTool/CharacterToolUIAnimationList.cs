/*
 * Lists the available animations as items inside a panel that folds and unfolds, and choosing an
 * item asks m_UIManager to play it. Folding uses a Fader: FoldingWindow starts it toward a height
 * of 90 or 500, Update steps it each frame and copies its value into the background height.
 * Folding hides the list box at once, while unfolding shows it only after the fader finishes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
    public class CharacterToolUIAnimationList : CharacterToolUIListBase
    {
        public UISprite m_spriteBG;
        public UISprite m_spriteFolding;
        private Fader m_faderFolding = new Fader();
        private bool m_bFolding = true;

        public override void Init(CharacterToolUIManager ui)
        {
            base.Init(ui);

            m_spriteBG.height = 90;
            // An identity rotation is the arrow's folded pose, matching the 90 height set just
            // above.
            m_spriteFolding.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
        }

        // Update is called once per frame
        void Update()
        {
            FoldingUpdate();
        }

        private void FoldingUpdate()
        {
            if (m_faderFolding.IsDoing() == false)
            {
                return;
            }

            m_faderFolding.Update(Time.deltaTime);
            // The box is shown only on the frame the fader finishes while the panel is open.
            if (m_faderFolding.IsDoing() == false && m_bFolding == false)
            {
                ShowListBox(true);
            }

            m_spriteBG.height = (int)(m_faderFolding.GetCurValue());
        }

        public void SetAnimationList(List<AniInfo> listAnimation)
        {
            AllDelItem();

            // Make list box
            float x = 0.0f;
            float y = 0.0f;
            int nCount = 0;

            foreach (AniInfo item in listAnimation)
            {
                CharacterToolUIAnimationListItem listItem = (CharacterToolUIAnimationListItem)CreateItem(item.m_strAniName, ref nCount, ref x, ref y);
                listItem.SetAnimationInfo(item);
            }

            // Filling the list always unfolds the panel.
            FoldingWindow(false);
        }

        public override UIListItemBase SelectItemByIndex(int nIndex)
        {
            CharacterToolUIAnimationListItem listItem = (CharacterToolUIAnimationListItem)base.SelectItemByIndex(nIndex);
            if (listItem != null)
            {
                m_UIManager.PlayAnimation(listItem.GetAniInfo());
            }

            return null;
        }

        public void OnClickFoldingWindow()
        {
            FoldingWindow(!m_bFolding);
        }

        private void FoldingWindow(bool bFolding)
        {
            m_bFolding = bFolding;
            if (m_bFolding == true)
            {
                m_spriteFolding.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);

                // Starts from the current height, so toggling during a fold continues from where
                // the panel is.
                m_faderFolding.Start(m_spriteBG.height, 90, 0.5f, TelrariaMath.EaseType.easeInOutQuart);

                ShowListBox(false);
            }
            else
            {
                // This quaternion is a 180 degree turn about z, which flips the arrow for the open
                // pose.
                m_spriteFolding.transform.localRotation = new Quaternion(0.0f, 0.0f, 1.0f, 0.0f);
                m_faderFolding.Start(m_spriteBG.height, 500, 0.5f, TelrariaMath.EaseType.easeInOutQuart);
            }
        }
    }
}
