namespace NonStopTool
{
	// 맵툴 편집 상태. EDIT_MOVE와 EDIT_TRANSLATE는 같은 상태(이동)다.
	public enum EditState
	{
		ES_NONE,
		EDIT_MOVE,
		EDIT_TRANSLATE = EDIT_MOVE,
		EDIT_ROTATION,
		EDIT_SCALE,
	}
}
