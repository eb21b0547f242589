/*
 * A dart mini game in which pins are thrown at a spinning board to clear targets. Start
 * precomputes 39 candidate spots: the centre plus rings of 6, 12 and 20. OnDartStart advances the
 * phase, starts the spin ramp and places 10 targets. Update turns the board while the phase is not
 * DP_NONE. ThrowDartPin fires a pooled pin at the point under the mouse, and the pin calls HitPin
 * when its animation ends.
 */
using UnityEngine;
using System.Collections.Generic;
using nonstopCommon;
using nonstopCommon.Data;

public class UIMiniGameDart : UIMiniGameBase 
{
	/// <summary>
	/// Only DP_NONE is compared directly; the later phases are reached by incrementing in
	/// OnDartStart.
	/// </summary>
	enum DartPhase
	{
		DP_NONE,
		DP_1GAME,
		DP_2GAME,
		DP_3GAME,
	}

	public Transform m_transDartBoard;
	public Transform m_transDartBoardGrid;
	public Transform m_transDartPrefabs;
	public Transform m_transDartPinPrefabs;
	public Transform m_transDartPinStart;
	public GameObject m_objBtnStart;

	/// <summary>
	/// A bit mask holding the "MiniGameDart" layer bit, set in Start.
	/// </summary>
	int m_nDartBoardUILayer;

	DartPhase m_eDartPhase;
	Fader m_DartFader = new Fader();

	/// <summary>
	/// Candidate target spots in the local space of the board grid.
	/// </summary>
	List<Vector3> m_listTargetPosition = new List<Vector3>();
	List<Transform> m_listTarget = new List<Transform>();
	List<UIMiniGameDartPin> m_listPin = new List<UIMiniGameDartPin>();

	public override CommDefine.MiniGameType GetMiniGameType()
	{
		return CommDefine.MiniGameType.MGT_Dart;
	}

	/// <summary>
	/// Each ring spreads its pieces at angle k*step around Z, with count × step equal to 360, at
	/// the ring's radius from the centre.
	/// </summary>
	protected override void Start() {
		m_listTargetPosition.Add( Vector3.zero );
		int[] naPieceCount = { 6, 12, 20 };
		int[] naPieceAngle = { 60, 30, 20 };
		int[] naPieceDistance = { 68, 138, 204 };
		for( int i = 0; i < 3; i++ )
		{
			for( int k = 0; k < naPieceCount[i]; k++ )
			{
				Vector3 vPos = m_transDartBoardGrid.localPosition;

				Quaternion quat = Quaternion.identity;
				quat.eulerAngles = new Vector3( 0, 0, k * naPieceAngle[i] );

				Vector3 vEuler = quat * Vector3.up;
				// Rotates the up vector by the angle and scales it. For example, ring 0 with k = 3
				// is 180°, which gives about (0, -68, 0).
				vPos = vEuler * naPieceDistance[i];

				m_listTargetPosition.Add( vPos );
			}
		}

		BitwiseOperation.SetBitSet( ref m_nDartBoardUILayer, LayerMask.NameToLayer( "MiniGameDart" ) );
	}

	public override void Open()
	{
		m_eDartPhase = DartPhase.DP_NONE;
		m_transDartBoard.localRotation = Quaternion.identity;
	}

	public void OnClickStart()
	{
		if( OnMiniGameStartEvent != null )
		{
			OnMiniGameStartEvent( m_MiniGameData, 1 );
		}
	}

	/// <summary>
	/// Each call advances the phase by one, so the first call moves from DP_NONE to DP_1GAME. The
	/// spin speed eases from 0 to -100 degrees per second over 2s. All pooled pins are hidden and
	/// freed for reuse.
	/// </summary>
	public void OnDartStart()
	{
		m_eDartPhase++;
		m_DartFader.Start( 0, -100, 2, TelrariaMath.EaseType.easeInCubic );
		CreateDartTarget( 10 );

		RUITools.SetActive( m_objBtnStart, false );
		int nPinCount = m_listPin.Count;
		for( int i = 0; i < nPinCount; i++ )
		{
			RUITools.SetActive( m_listPin[i], false );
			m_listPin[i].m_bUse = false;
		}

		m_transDartBoard.gameObject.layer = LayerMask.NameToLayer( "MiniGameDart" );
	}

	/// <summary>
	/// Hides every pooled target, then reuses pool entries for the first positions and instantiates
	/// only the shortfall under the grid.
	/// </summary>
	void CreateDartTarget( int nCount )
	{
		int nMaxNum = m_listTarget.Count;
		// 리스트 비활성화
		for( int i = 0; i < nMaxNum; i++ )
		{
			RUITools.SetActive( m_listTarget[i], false );
		}

		List<Vector3> listTargetPos = TelrariaFuntion.RandomList<Vector3>( nCount, m_listTargetPosition.ToArray(), false );
		
		int nCurNum = 0;
		for( int i = 0; i < nMaxNum; i++ )
		{
			if( nCurNum >= nCount )
			{
				break;
			}

			m_listTarget[i].localPosition = listTargetPos[nCurNum];
			RUITools.SetActive( m_listTarget[i], true );
			nCurNum++;
		}

		// 모자른 타겟 생성
		if( nCurNum < nCount )
		{
			for( int k = nCurNum; k < nCount; k++ )
			{
				Transform transTarget = GameObject.Instantiate<Transform>( m_transDartPrefabs );
				transTarget.parent = m_transDartBoardGrid;
				transTarget.localPosition = listTargetPos[k];
				transTarget.localScale = Vector3.one;
				transTarget.localRotation = Quaternion.identity;
				m_listTarget.Add( transTarget );
			}
		}
	}

	public void OnClickStop()
	{
		m_eDartPhase = DartPhase.DP_NONE;
	}

	/// <summary>
	/// Does nothing until a round starts. It raycasts up to 10 units from the mini game camera and
	/// starts the pin 2 units back along -Z from the hit point. A click in the left half of the
	/// screen flips the pin 180° on Y; GetPin resets that rotation on reuse.
	/// </summary>
	public void ThrowDartPin()
	{
		if( m_eDartPhase == DartPhase.DP_NONE )
		{
			return;
		}

		RaycastHit hit;
		Vector3 vMousePos = Input.mousePosition;

		Ray ray = m_MiniGameCamera.ScreenPointToRay( vMousePos );
		if (Physics.Raycast(ray, out hit, 10))
		{
			float fScreenWidth = Screen.width;

			Vector3 vStart = hit.point + Vector3.back * 2;
			UIMiniGameDartPin pin = GetPin();

			Debug.DrawLine( vStart, hit.point + (hit.point - vStart).normalized * 100, Color.red, 5 );

			if( vMousePos.x < ( fScreenWidth * 0.5f ) )
			{
				Quaternion quat = Quaternion.identity;
				quat.eulerAngles = new Vector3( 0, 180, 0 );
				pin.transform.localRotation = quat;
			}

			pin.ThrowDartPin( vStart, hit.point );
		}
	}

	void Update()
	{
		if( m_eDartPhase == DartPhase.DP_NONE )
		{
			return;
		}

		m_DartFader.Update( Time.deltaTime );
		// The fader value is read as degrees per second, so it is multiplied by the frame time.
		m_transDartBoard.Rotate( 0, 0, m_DartFader.GetCurValue() * Time.deltaTime );	// 초당 회전
	}

	/// <summary>
	/// Reuses the first pin not in use, moving it back under the start point with rotation reset.
	/// If none is free, it instantiates a new pin, gives it the grid and HitPin, and adds it to the
	/// pool.
	/// </summary>
	UIMiniGameDartPin GetPin()
	{
		int nPinCount = m_listPin.Count;
		for( int i = 0; i < nPinCount; i++ )
		{
			UIMiniGameDartPin pin = m_listPin[i];
			if( pin.m_bUse == false )
			{
				pin.transform.parent = m_transDartPinStart;
				pin.transform.localRotation = Quaternion.identity;
				RUITools.SetActive( pin, true );
				return pin;
			}
		}

		Transform transPin = GameObject.Instantiate<Transform>( m_transDartPinPrefabs );
		transPin.parent = m_transDartPinStart;
		transPin.localPosition = Vector3.zero;
		transPin.localScale = Vector3.one;
		transPin.localRotation = Quaternion.identity;

		UIMiniGameDartPin newPin = transPin.GetComponent<UIMiniGameDartPin>();
		newPin.Init( m_transDartBoardGrid, new NonStopEventListenerUIMiniGameDartPinParam(HitPin) );

		m_listPin.Add( newPin );

		return newPin;
	}

	/// <summary>
	/// The pin has been re-parented to the grid by this point, so local positions compare directly.
	/// Only the first target within 30 units is hidden. Hidden targets still count, so a hit near
	/// one of them clears nothing.
	/// </summary>
	void HitPin( UIMiniGameDartPin hitEvent )
	{
		Vector3 vHitLocalPos = hitEvent.transform.localPosition;

		int nMaxNum = m_listTarget.Count;
		for( int i = 0; i < nMaxNum; i++ )
		{
			float fDistance = Vector3.Distance( m_listTarget[i].localPosition, vHitLocalPos );
			if( fDistance <= 30 )
			{
				RUITools.SetActive( m_listTarget[i], false );
				return;
			}
		}
	}
}
