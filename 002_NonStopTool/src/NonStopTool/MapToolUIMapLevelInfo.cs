/*
 * Shows a stage level's map name, main BGM and boss BGM in a foldable panel, and lets the user
 * change both BGMs. SetLevelInfo binds a StageLevelInfo, fills the labels and unfolds the panel.
 * Each frame, Update drives a Fader that eases the background sprite's height between 50 (folded)
 * and 500 (open) over 0.5 seconds, and the info contents appear only once unfolding ends. The two
 * BGM buttons share one list box: each button repositions it and swaps its select callback, so the
 * chosen file name is written into the bound level info.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace NonStopTool
{
    public class MapToolUIMapLevelInfo : MapToolUIBase
    {
        public GameObject           m_objInfo;
        public UISprite             m_spriteBG;
        public UISprite             m_spriteFolding;

        public MapToolUISoundBGMList m_SoundBGMList;

        public LevelInfoValue       m_infoValue;

        private Fader               m_faderFolding  = new Fader();
        /// <summary>
        /// Starts folded, matching the height of 50 and the hidden info that Init sets.
        /// </summary>
        private bool                m_bFolding      = true;
        
        private StageLevelInfo      m_LevelInfo; 

        public override void Init(MapToolUIManager ui)
        {
            base.Init(ui);

            m_SoundBGMList.Init();
            m_spriteBG.height = 50;
            m_spriteFolding.transform.localRotation = new Quaternion( 0, 0, 0, 1 );
            RUITools.SetActive(m_objInfo, false);
        }

        private void Update()
        {
            FoldingUpdate();
        }

        public void SetLevelInfo( StageLevelInfo levelInfo )
        {
            m_LevelInfo = levelInfo;
            RUITools.SetLabelText(m_infoValue.m_labelMapName, levelInfo.m_strSceneName );
            RUITools.SetLabelText(m_infoValue.m_labelMainBGM, levelInfo.m_strMainBGM );
            RUITools.SetLabelText(m_infoValue.m_labelBossBGM, levelInfo.m_strBossBGM );

            FoldingWindow(false);
        }

        public void SetSoundBGMList( List<stFileItem> listSoundBgm )
        {
            // Fresh layout counters start at zero and are passed by ref so that CreateItem can
            // carry them from one item to the next.
            float fWidth = 0;
            float fHeight = 0;
            int nCount = 0;

            foreach (var BGM in listSoundBgm)
            {              
                m_SoundBGMList.CreateItem( BGM.strFileName, ref nCount, ref fWidth, ref fHeight);
            }
        }

        private void FoldingUpdate()
        {
            // While no fade is running, the height is left alone instead of being rewritten every
            // frame.
            if (false == m_faderFolding.IsDoing())
                return;

            m_faderFolding.Update(Time.deltaTime);

            // The info becomes visible only when an unfold finishes; folding hides it at once in
            // FoldingWindow.
            if (false == m_faderFolding.IsDoing())
            {
                if (false == m_bFolding)
                    RUITools.SetActive(m_objInfo, true);
            }

            m_spriteBG.height = ((int)m_faderFolding.GetCurValue());
        }

        public void OnClickFoldingWindow()
        {          
            FoldingWindow(!m_bFolding);
        }

        private void FoldingWindow( bool bFolding )
        {
            m_bFolding = bFolding;

            if (m_bFolding)
            {
                m_spriteFolding.transform.localRotation = new Quaternion(0, 0, 0, 1);
                // Each fade starts from the current height, so reversing mid-animation continues
                // from where the panel currently is.
                m_faderFolding.Start(m_spriteBG.height, 50.0f, 0.5f, TelrariaMath.EaseType.easeInOutQuart);

                RUITools.SetActive(m_objInfo, false);
            }
            else
            {
                // (0,0,1,0) is a 180-degree turn about Z, flipping the arrow from the identity
                // rotation used when folded.
                m_spriteFolding.transform.localRotation = new Quaternion(0, 0, 1, 0);
                m_faderFolding.Start(m_spriteBG.height, 500.0f, 0.5f, TelrariaMath.EaseType.easeInOutQuart);                                
            }
        }

        public void OnClickMainBGMList()
        {
            m_SoundBGMList.ShowHideListBox();
            m_SoundBGMList.m_SelectItemLabel = m_infoValue.m_labelMainBGM;
            Vector3 vPos = m_SoundBGMList.m_ListBox.transform.localPosition;
            vPos.y = -233;
            m_SoundBGMList.m_ListBox.transform.localPosition = vPos;

            // Replaces whichever handler the other BGM button set, so a selection updates only
            // this row's level field.
            m_SoundBGMList.SetSelectEvent(OnSelectMainBGM);
        }

        public void OnClickBossBGMList()
        {
            m_SoundBGMList.ShowHideListBox();
            m_SoundBGMList.m_SelectItemLabel = m_infoValue.m_labelBossBGM;
            Vector3 vPos = m_SoundBGMList.m_ListBox.transform.localPosition;
            vPos.y = -296;
            m_SoundBGMList.m_ListBox.transform.localPosition = vPos;

            m_SoundBGMList.SetSelectEvent(OnSelectBossBGM);
        }

        private void OnSelectMainBGM( string strBGM )
        {
            // Keeps only the file name, e.g. "Music/Boss01.ogg" becomes "Boss01". It writes into
            // the level bound by SetLevelInfo, so that method must have run first.
            m_LevelInfo.m_strMainBGM = Path.GetFileNameWithoutExtension(strBGM);
        }

        private void OnSelectBossBGM( string strBGM )
        {
            m_LevelInfo.m_strBossBGM = Path.GetFileNameWithoutExtension(strBGM);
        }
    }
}
