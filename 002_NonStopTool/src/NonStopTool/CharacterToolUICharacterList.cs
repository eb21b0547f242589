/*
 * Lists character prefab file names and filters them by substring. SetCharacterList keeps the full
 * list and creates its items. SearchCharacterName rebuilds the items from that list and shows the
 * box. SelectItem cuts the chosen name at ".prefab", asks the manager to open that character, and
 * puts the name into the search field.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
    public class CharacterToolUICharacterList : CharacterToolUIListBase
    {
        private List<stFileItem> m_listFileName;
        public UIInput m_inputSearch;

        public override void Init(CharacterToolUIManager ui)
        {
            base.Init(ui);
        }

        public void SetCharacterList(List<stFileItem> listFileName)
        {
            m_listFileName = listFileName;

            // Layout cursor passed by ref, so each CreateItem call advances the position for the
            // next item.
            float xList = 0.0f;
            float yList = 0.0f;
            int nXYCount = 0;

            foreach (stFileItem fileName in m_listFileName)
            {
                CreateItem(fileName.strFileName, ref nXYCount, ref xList, ref yList);
            }
        }

        public override void SelectItem()
        {
            ShowListBox(false);

            UIListItemBase listItem = GetItem(m_nSelectItemIndex);
            if (listItem != null)
            {
                // Expects the label to contain ".prefab"; for "Knight.prefab" this gives 6, and
                // the actor name becomes "Knight".
                int nPosPrefab = listItem.m_NameLabel.text.IndexOf(".prefab");
                string strActorName = listItem.m_NameLabel.text.Substring(0, nPosPrefab);
                m_UIManager.OpenCharacter(strActorName);

                m_inputSearch.label.text = strActorName;
            }
        }

        public void SearchCharacter()
        {
            SearchCharacterName(m_inputSearch.value);
        }

        private void SearchCharacterName(string strName)
        {
            AllDelItem();

            // Both sides are lowercased, so "KNI" matches "Knight.prefab". An empty search matches
            // every name, since IndexOf of an empty string returns 0.
            strName = strName.ToLower();

            // Make list box
            float xList = 0.0f;
            float yList = 0.0f;
            int nXYCount = 0;

            foreach (stFileItem fileName in m_listFileName)
            {
                string strFileName = fileName.strFileName.ToLower();

                int nPos = strFileName.IndexOf(strName);
                if(nPos >= 0)
                {
                    CreateItem(fileName.strFileName, ref nXYCount, ref xList, ref yList);
                }
            }

            ShowListBox(true);
        }
    }
}
