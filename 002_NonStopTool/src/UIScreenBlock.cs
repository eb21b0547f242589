/// <summary>
/// A popup with its own UI_ID and no labels or behavior of its own.
/// </summary>
public class UIScreenBlock : UIPopUp
{
	public override UI_ID GetPopUIID()
	{
		return UI_ID.UI_SCREEN_BLOCK;
	}

	protected override void SetLocalize()
	{
	}
}
