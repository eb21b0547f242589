/*
 * Schedules reward chest drops: each request captures the unit's position and rotation, waits its
 * delay, spawns a pooled chest with a random yaw and a drop animation, then after 1.5 s plays a
 * hide effect and returns the chest to the pool. OnUpdate must be called each frame to advance
 * both timers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetItemManager
{
    /// <summary>
    /// Per-drop state; m_bCreate switches the entry from counting down m_fDelayTime to counting
    /// down m_fAutoDeleteTime.
    /// </summary>
    public struct stGetItemInfo
    {
        public GameObject m_objItemBox;
        public ItemInfo m_rewardItemInfo;

        public Vector3 m_vPos;
        public Quaternion m_qRot;

        public float m_fAutoDeleteTime;
        public float m_fDelayTime;

        public bool m_bCreate;
    }

    public List<stGetItemInfo> m_listItemBox = new List<stGetItemInfo>();

    public void OnUpdate()
    {
        UpdateItemBox();
    }

    public void AddGetItem(Unit rewardUnit, ItemInfo rewardItemInfo, float fDelayTime = 0.0f)
    {
        stGetItemInfo itemInfo;
        itemInfo.m_objItemBox = null;
        itemInfo.m_rewardItemInfo = rewardItemInfo;
        // Position and rotation are copied now, so the chest appears where the unit was even if it
        // moves during the delay.
        itemInfo.m_vPos = rewardUnit.GetPosition();
        itemInfo.m_qRot = rewardUnit.GetRotation();
        itemInfo.m_fAutoDeleteTime = 1.5f;
        itemInfo.m_fDelayTime = fDelayTime;
        itemInfo.m_bCreate = false;
        m_listItemBox.Add(itemInfo);
    }

    GameObject CreateGetItem(stGetItemInfo itemInfo)
    {
        GameObject itemBoxObject = UnitySingleton<UnitMemPoolManager>.Instance.AddResource("Obj_T_chest");
        itemBoxObject.transform.position = itemInfo.m_vPos;

        // 보상 아이템 위치는 Y축 [0 , 360] 중 무작위로 위치하도록 한다.
        int nAngle = Random.Range(0, 360);
        // The integer Random.Range excludes its maximum, giving 0 to 359; applied after the unit's
        // rotation it spins the chest about its local up axis. Example: unit yaw 90 and nAngle 45
        // give yaw 135.
        Quaternion qTemp = Quaternion.AngleAxis(nAngle, Vector3.up);
        qTemp = itemInfo.m_qRot * qTemp;
        itemBoxObject.transform.rotation = qTemp;

        Animator boxAnimator = itemBoxObject.GetComponent<Animator>();
        if (boxAnimator != null)
        {
            boxAnimator.Play("Drop");
        }

        return itemBoxObject;
    }

    void UpdateItemBox()
    {
        // Iterates backwards so removing an entry does not skip the next one.
        for (int i = m_listItemBox.Count - 1; i >= 0; --i)
        {
            stGetItemInfo itemInfo = m_listItemBox[i];
            if (itemInfo.m_bCreate)
            {
                itemInfo.m_fAutoDeleteTime -= Time.deltaTime;
                if (itemInfo.m_fAutoDeleteTime <= 0.0f)
                {
                    EffectManager.AddEffectInPool("FX_ChestHide", itemInfo.m_objItemBox.transform.position, itemInfo.m_objItemBox.transform.rotation);
                    UnitySingleton<UnitMemPoolManager>.Instance.SubResource(itemInfo.m_objItemBox);
                    m_listItemBox.Remove(m_listItemBox[i]);
                    continue;
                }
            }
            else
            {
                itemInfo.m_fDelayTime -= Time.deltaTime;
                if (itemInfo.m_fDelayTime <= 0.0f)
                {
                    itemInfo.m_objItemBox = CreateGetItem(itemInfo);
                    itemInfo.m_bCreate = true;
                }
            }

            // The entry is a struct copy, so the updated timers and object are written back to the
            // list.
            m_listItemBox[i] = itemInfo;
        }
    }

    public bool IsHaveItem()
    {
        // True while any drop is still waiting or its chest is still shown.
        return (m_listItemBox.Count > 0);
    }
}
