/*
 * Pairs a Unity object with a field name, both fixed by the constructor.
 */
using UnityEngine;

public class ObjectField 
{
	internal UnityEngine.Object		m_fieldOnwer = null;
	internal string					m_fieldName;

	public ObjectField( UnityEngine.Object fieldOnwer, string fieldName )
	{
		m_fieldOnwer = fieldOnwer;
		m_fieldName = fieldName;
	}
}
