/*
 * A thrown pin that snaps to its target point and plays "dartpin". Once the animation stops, it
 * re-parents under the board transform so it turns with it, and reports itself to the hit
 * callback. m_bDone limits that report to one per throw, and Init must run before the first throw.
 */
using UnityEngine;

public class UIMiniGameDartPin : MonoBehaviour 
{
	Transform m_transDartBoard;
	public Animation m_Animation;

	public bool m_bUse;
	bool m_bDone;

	NonStopEventListenerUIMiniGameDartPinParam OnPinHitEvent;

	public void Init( Transform transBoard, NonStopEventListenerUIMiniGameDartPinParam hitEvent )
	{
		m_transDartBoard = transBoard;
		OnPinHitEvent = hitEvent;
	}

	public void ThrowDartPin( Vector3 vStart, Vector3 vTargetPos )
	{
		transform.position = vTargetPos;

		m_Animation.Play( "dartpin" );

		m_bUse = true;
		m_bDone = false;
	}

	void Update()
	{
		if( m_bUse == false || m_bDone == true )
		{
			return;
		}

		if( m_Animation.isPlaying == false )
		{
			m_bDone = true;
			transform.parent = m_transDartBoard;

			if( OnPinHitEvent != null )
			{
				OnPinHitEvent( this );
			}
		}
	}
}
