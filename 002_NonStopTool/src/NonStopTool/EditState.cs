namespace NonStopTool
{
	// 맵툴 편집 상태
	public enum EditState
	{
		ES_NONE,
		EDIT_MOVE,
		EDIT_ROTATION,
		EDIT_SCALE,
	}
}
