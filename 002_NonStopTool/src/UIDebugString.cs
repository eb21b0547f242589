/// <summary>
/// Accumulates debug lines in a popup: SetInfo adds a newline before each text, so the log starts
/// with "\n", and SetInitString clears it.
/// </summary>
public class UIDebugString : UIPopUp
{
	public UILabel m_labelDebugString;

	private string m_strDebug;

	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_DEBUG_STRING;
	}

	protected override void SetLocalize()
	{
	}

	public void SetInfo(string strDebug)
	{
		this.m_strDebug = this.m_strDebug + "\n" + strDebug;
		RUITools.SetLabelText(this.m_labelDebugString, this.m_strDebug);
	}

	public void SetInitString()
	{
		this.m_strDebug = string.Empty;
		RUITools.SetLabelText(this.m_labelDebugString, this.m_strDebug);
	}
}
