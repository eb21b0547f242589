/*
 * Fills the time machine list with jump days 1, 11, 21 and onward, reusing entry widgets by slot
 * and hiding any that are left over.
 */
using UnityEngine;
using nonstopCommon.Data.Engine;

public class UITimeMachineList : UIListBase
{
    public void SetInfo(int nCurDay , int nMaxStepCount , NonStopEventListenerUIListItemBaseParam clickEvent)
    {
        float fPosGab_X = 0.0f;
        float fPosGab_Y = 0.0f;

        int nCurItemIndex = 0;
        int nCurJumpStep = 0;
        int nCurJumpDay = 1;

        // Targets come from step * 10 + 1 and stop once the previous target reaches
        // SurvivalModeJumpMaxDay, so a limit of 30 produces 1, 11, 21 and 31.
        int nCurSurvivalModeMaxDay = (int)NonStopDataManager.GetMethod().GetKeyValue("SurvivalModeJumpMaxDay").m_dValue;

        int count = m_listItem.Count;
        // All widgets are hidden first; only those reached by the loop are shown again.
        for (int i = 0; i < count; i++)
        {
            UIListItemBase listItem = m_listItem[i];
            RUITools.SetActive(listItem, false);
        }

        while (nCurJumpDay < nCurSurvivalModeMaxDay)
        {
            nCurJumpDay = GetJumpDay(nCurJumpStep);

            // The current day is skipped without using a widget slot.
            if (nCurJumpDay == nCurDay)
            {
                nCurJumpStep++;
                continue;
            }
            
            UITimeMachineItem item = (UITimeMachineItem)GetItem(nCurItemIndex);

            if (item == null)
            {
                item = (UITimeMachineItem)CreateItem(nCurJumpDay.ToString(), ref nCurItemIndex, ref fPosGab_X, ref fPosGab_Y);
                item.SetEvent(clickEvent);
            }
            else
            {
                RUITools.SetActive(item, true);

                // Reused widgets advance the slot index here; new widgets pass the index to
                // CreateItem by reference.
                nCurItemIndex++;
            }

            // Steps beyond nMaxStepCount are locked, e.g. with a maximum of 2, steps 0 to 2 stay
            // open and step 3 is locked.
            item.SetInfo(nCurDay, nCurJumpDay, nCurJumpStep > nMaxStepCount);

            nCurJumpStep++;
        }
    }

    private int GetJumpDay(int nJumpStep)
    {
        return (nJumpStep*10) + 1;
    }
}
