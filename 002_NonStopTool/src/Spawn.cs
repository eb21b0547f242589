/*
 * One spawn entry (index, unit, position, direction and scale) that reads and writes itself
 * through the shared coder.
 */
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class Spawn : Serializer
{
	public int m_nIndex;
    public int m_nUnitIndex;
    public Vector3 m_vPos;
    public Vector3 m_vDir;
    public float m_fScale;

    //-------------------------------------------------------//
    #region                 Function

    public Spawn()
        : base()
    {

    }

    public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
    {
        // One method serves both directions through ref fields, so the field order here is the
        // data format: reordering or adding fields breaks reading data stored earlier. The result
        // is false if the coder has recorded an error.
        coder.EncodeDecode(eEncodeDecode, ref m_nIndex);
        coder.EncodeDecode(eEncodeDecode, ref m_nUnitIndex);
        coder.EncodeDecode(eEncodeDecode, ref m_vPos.x);
        coder.EncodeDecode(eEncodeDecode, ref m_vPos.y);
        coder.EncodeDecode(eEncodeDecode, ref m_vPos.z);
        coder.EncodeDecode(eEncodeDecode, ref m_vDir.x);
        coder.EncodeDecode(eEncodeDecode, ref m_vDir.y);
        coder.EncodeDecode(eEncodeDecode, ref m_vDir.z);
        coder.EncodeDecode(eEncodeDecode, ref m_fScale);
        return !coder.HasError();
    }

    #endregion
}
