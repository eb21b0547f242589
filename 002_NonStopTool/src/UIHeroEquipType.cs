/*
 * Tags a GameObject with the equipment detail type it represents.
 */
using UnityEngine;

using static nonstopCommon.CommDefine;

public class UIHeroEquipType : MonoBehaviour
{
    public EQUIP_DETAIL_TYPE m_EquipType;
}
