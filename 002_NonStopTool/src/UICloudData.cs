using nonstopCommon;
using nonstopCommon.Data.Engine;
using UnityEngine;

/// <summary>
/// Pop-up that compares local and cloud save data and lets the player choose upload or restore; the
/// choice is only handed to the registered apply event.
/// </summary>
public class UICloudData : UIPopUp
{
	/// <summary>
	/// 없는 데이터를 표시하는 라벨 (왼쪽)
	/// </summary>
	public UILabel m_labelNoDataLeft;
	/// <summary>
	/// 없는 데이터를 표시하는 라벨 (오른쪽)
	/// </summary>
	public UILabel m_labelNoDataRight;
	/// <summary>
	/// 아래 적용 버튼의 오브젝트
	/// </summary>
	public GameObject m_objUpload;
	/// <summary>
	/// 아래 적용 버튼의 오브젝트
	/// </summary>
	public GameObject m_objDownload;
	/// <summary>
	/// 닫기 버튼의 오브젝트
	/// </summary>
	public GameObject m_objExit;
	/// <summary>
	/// Upload 체크 UI 오브젝트
	/// </summary>
	public GameObject m_objCheckUpload;
	/// <summary>
	/// Download 체크 UI 오브젝트
	/// </summary>
	public GameObject m_objCheckDownload;
	/// <summary>
	/// 계정 정보 리스트
	/// </summary>
	public UICloudDataList m_CloudDataList;

	// 복구 여부멤버 변수
	private bool m_bRestore = false;

	// 적용 이벤트에 대한 멤버변수
	private NonStopEventListenerBoolParam OnApplyEvent;

	/// <summary>
	/// 현재 PopUI의 ID값을 받아옵니다.
	/// </summary>
	/// <returns>현재 PopUI의 ID값</returns>
	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_CLOUDDATA;
	}

	/// <summary>
	/// UI의 라벨의 스트링을 각 언어에 맞게 세팅 해줍니다.
	/// </summary>
	protected override void SetLocalize()
	{
		//	strKey_UI_CloudData_Name
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Name");

		//	strKey_UI_CloudData_ClientData_Name
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_ClientData_Name");

		//	strKey_UI_CloudData_CloudData_Name
		m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_CloudData_Name");

		//	strKey_UI_CloudData_Upload_Name
		m_labelLocalize[3].text = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Upload_Name");

		//	strKey_UI_CloudData_Download_Name
		m_labelLocalize[4].text = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Download_Name");

		// strKey_UI_CloudData_Description
		m_labelLocalize[5].text = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Description");

		//	strKey_UI_CloudData_Apply
		m_labelLocalize[6].text = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Apply");

		//	strKey_UI_CloudData_NoRecord
		m_labelLocalize[7].text = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_NoRecord");

		//	strKey_UI_CloudData_NoRecord
		m_labelLocalize[8].text = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_NoRecord");
	}

	/// <summary>
	/// 적용 이벤트를 등록해줍니다.
	/// </summary>
	/// <param name="applyEvent"></param>
	public void SetEvent(NonStopEventListenerBoolParam applyEvent)
	{
		OnApplyEvent = applyEvent;
	}

	/// <summary>
	/// UI에 표시되는 정보를 설정해줍니다.
	/// </summary>
	/// <param name="clientData">자신의 게임 상태 정보</param>
	/// <param name="cloudData">클라우드에 저장된 정보</param>
	/// <param name="bShowExit">UI창에서 X 표시가 보여지는지를 체크하는 불리언 값이다.</param>
	public void SetInfo(GameData clientData, GameData cloudData, UICloudDataSate cloudDataState, bool bShowExit = true)
	{
		// Download, ID error and select states preselect restore; every other state, including
		// upload, preselects upload.
		if (cloudDataState == UICloudDataSate.CDS_Download ||
			cloudDataState == UICloudDataSate.CDS_Error_ID ||
			cloudDataState == UICloudDataSate.CDS_Select
			)
		{
			this.OnClickDownload();
		}
		else
		{
			this.OnClickUpload();
		}

		RUITools.SetActive(m_objExit, bShowExit);

		// 데이터가 들어가는 뷰 UI
		RUITools.SetActive(m_labelNoDataLeft, ((cloudDataState == UICloudDataSate.CDS_Download) || (cloudDataState == UICloudDataSate.CDS_Error_ID)));
		RUITools.SetActive(m_labelNoDataRight, (cloudDataState == UICloudDataSate.CDS_Upload));

		// 적용 버튼 UI
		RUITools.SetActive(m_objUpload, (cloudDataState != UICloudDataSate.CDS_Download) && (cloudDataState != UICloudDataSate.CDS_Error_ID));
		RUITools.SetActive(m_objDownload, (cloudDataState != UICloudDataSate.CDS_Upload));

		// The ID error and select states also open an information box over this pop-up; other
		// states open none.
		if (cloudDataState == UICloudDataSate.CDS_Error_ID)
		{
			stMessageData messageBoxData = MessageData.CreateMessageStringData(
				NonStopDataManager.ToLocalize("$strKey_UI_CloudData_CloudDataID_Error_Description"), false, null);

			PopUpManager.Instance.OpenMessageBox(messageBoxData);
		}
		else if (cloudDataState == UICloudDataSate.CDS_Select)
		{
			stMessageData messageBoxData = MessageData.CreateMessageStringData(
				NonStopDataManager.ToLocalize("$strKey_UI_CloudData_ExistData_Error_Description"), false, null);

			PopUpManager.Instance.OpenMessageBox(messageBoxData);
		}

		// The list is filled last, after the buttons and labels for this state are set.
		m_CloudDataList.SetInfo(clientData, cloudData, cloudDataState);
	}

	/// <summary>
	/// OnClick 이벤트. 업로드 버튼.
	/// </summary>
	public void OnClickUpload()
	{
		RUITools.SetActive(m_objCheckUpload, true);
		RUITools.SetActive(m_objCheckDownload, false);

		// Records the choice that OnClickApply and OnUseCloudData read; this and OnClickDownload
		// are the only places it changes.
		m_bRestore = false;
	}

	/// <summary>
	/// OnClick 이벤트. 다운로드 버튼.
	/// </summary>
	public void OnClickDownload()
	{
		RUITools.SetActive(m_objCheckUpload, false);
		RUITools.SetActive(m_objCheckDownload, true);

		m_bRestore = true;
	}

	/// <summary>
	/// OnClick 이벤트. 적용 버튼.
	/// </summary>
	public void OnClickApply()
	{
		// The confirm box asks about upload unless restore is selected, and the apply event fires
		// only when the player confirms.
		UIMessageBox UIMessageBox = (UIMessageBox)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSENO, false);

		string strMessageBox = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Upload_Use");

		if (m_bRestore == true)
		{
			strMessageBox = NonStopDataManager.ToLocalize("$strKey_UI_CloudData_Download_Use");
		}

		UIMessageBox.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Information"), strMessageBox, string.Empty, new NonStopEventListenerUIMessageBoxParam(OnUseCloudData), null);
	}

	/// <summary>
	/// Closes the confirm box first, then passes the restore flag to the apply event; if no event
	/// was registered, confirming only closes the box.
	/// </summary>
	private void OnUseCloudData(UIMessageBox box)
	{
		if (box != null)
		{
			box.Close();
		}

		if (OnApplyEvent != null)
		{
			OnApplyEvent.Invoke(m_bRestore);
		}
	}
}
