/*
 * Test panel with eleven player-data input fields: OnSumbit logs all their current values through
 * PrintVars, and Synchronize only writes a waiting message to the log.
 */
using UnityEngine;
using Newtonsoft.Json;

public class AWSTest : MonoBehaviour {

    public UIInput m_inputGameInstallDate;
    public UIInput m_inputFacebookId;
    public UIInput m_inputNickName;
    public UIInput m_inputCurStageIndex;
    public UIInput m_inputPlayerUnitIndex;
    public UIInput m_inputPlayerLevel;
    public UIInput m_inputAddStrength;
    public UIInput m_inputAddIntelligence;
    public UIInput m_inputAddAgility;
    public UIInput m_inputAddEnergy;
    public UIInput m_inputSelectSoulStoneIndex;
	
	private GameData m_gameData = new GameData ();
	// Use this for initialization
	void Start () {
        
	}

    // Don't Touch
    public void refreshFromAWSSyncClient()
    {     
    }
    
    /// <summary>
    /// The clicked object arrives as a UI callback argument but is not used.
    /// </summary>
    public void OnSumbit(GameObject obj)
    {
        PrintVars();
    }
     
    public void Synchronize()
    {
        Debug.Log("You pushed synchronize button. waiting for response from AWS...");
    }

    private void validate()
    {
    }

    /// <summary>
    /// Joins each field's name and current value into one comma-separated Debug.Log line. Every
    /// UIInput must be assigned in the Inspector, because reading the value of an unset field
    /// throws NullReferenceException.
    /// </summary>
    private void PrintVars()
    {
        Debug.Log(
            "m_inputGameInstallDate: " + m_inputGameInstallDate.value +
            ", m_inputFacebookId: " + m_inputFacebookId.value + 
            ", m_inputNickName: " + m_inputNickName.value +
            ", m_inputCurStageIndex: " + m_inputCurStageIndex.value +
            ", m_inputPlayerUnitIndex: " + m_inputPlayerUnitIndex.value +
            ", m_inputPlayerLevel: " + m_inputPlayerLevel.value +
            ", m_inputAddStrength: " + m_inputAddStrength.value +
            ", m_inputAddIntelligence: " + m_inputAddIntelligence.value +
            ", m_inputAddAgility: " + m_inputAddAgility.value +
            ", m_inputAddEnergy: " + m_inputAddEnergy.value +
            ", m_inputSelectSoulStoneIndex: " + m_inputSelectSoulStoneIndex.value);
    }
}
