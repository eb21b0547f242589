/*
 * Group marker holding its SpawnGroup; SetSelect tints it translucent red when selected, yellow
 * otherwise.
 */
using UnityEngine;

public class GroupObject : ToolObject
{
    public SpawnGroup m_SpawnGourp;

    public void SetSelect(bool bSelect)
    {
        if (bSelect)
            ChangeColor(new Color32(255, 0, 0, 50));
        else
            ChangeColor(new Color32(255, 255, 0, 50));
    }

}
