/*
 * Serializable record that pairs an equipment detail type with a mesh transform, and keeps hidden
 * references to a child object, an effect object and their prefab names.
 */
using UnityEngine;
using nonstopCommon;

[System.Serializable]
public class CParts
{
	public CommDefine.EQUIP_DETAIL_TYPE m_ePartsType;
	public Transform m_meshParts;

	[HideInInspector]public GameObject	m_objChildParts;
	[HideInInspector]public GameObject	m_objPartsEffect;

	[HideInInspector]public string 		m_strPartsPrefabsName 	= string.Empty;
	[HideInInspector]public string 		m_strPartsEffectName 	= string.Empty;
}
