/// <summary>
/// Backed by sbyte so UST_UNKNOWN can be -1; members after UST_SPAWN number upward from 0.
/// </summary>
public enum STATES_TYPE : sbyte
{
	UST_UNKNOWN = -1,						// 잘못된 초기화
	UST_SPAWN = 0,							// 몬스터 등장
	UST_WAIT,								// 아무 행동도 하지 않는 대기상태 ( Blocking 상황 )	
	UST_MOVE,								// 몬스터 이동
	UST_ATTACK,								// 공격 ( 기본공격 - 원거리 공격 : 실제 실행시킬때는 상태변환이 안됨 )
	UST_HIT,								// 피격 ( 데미지를 입음 )
	UST_KNOCK,
	UST_FAKE_HIT,							// 속도를 줄이는 피격 ( 데미지를 입힘 : Beat / Back )
	UST_DEAD,								// 죽음		
	UST_DEAD_START,
	UST_DEAD_END,
	UST_DESPAWN,							// 퇴장
	UST_REVIVAL,							// 부활
	UST_WIN,								// 승리
}
