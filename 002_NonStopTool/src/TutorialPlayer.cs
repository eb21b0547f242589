/// <summary>
/// Keeps the tutorial player alive: after each hit it adds 20% of max HP whenever HP is below 20%,
/// and death is ignored.
/// </summary>
public class TutorialPlayer : Player
{
    public TutorialPlayer()
    {

    }

    public override void OnHit(HitInfo hitInfo)
    {
        base.OnHit(hitInfo);

        // 무조건 부활하도록 플레이어의 HP를 20%씩 채워준다.
        float fRate = GetUnitHpRate();
        if(fRate < 0.2f)
        {
            m_UnitInfo.AddHp(m_UnitInfo.GetMaxHp() * 0.2f);
        }
    }

    public override void OnDead(HitInfo hitInfo)
    {

    }
}
