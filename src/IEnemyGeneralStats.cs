/// <summary>
/// Enemy damage hooks; NPCDetectionManager calls GotHit on each component that implements this.
/// </summary>
public interface IEnemyGeneralStats
{
    void GotHit(float damage);
    void HitByCar(float impactSpeed);
}
