// 유닛 편 구분. AI.FindEnemy가 FindUnitFuntion의 UNIT_TYPE 비트 마스크에 넣으므로 값은 UNIT_TYPE 번호다:
// UNGT_MONSTER는 UT_CLONEONESELF 자리라 분신은 가장 가까운 적으로 고르지 않는다(맞으면 주인을 노린다).
public enum UNIT_NETGROUP_TYPE
{
	UNGT_MONSTER = 4,
}
