/// <summary>
/// What an attack deals: its level, the damage (a share of the target's full health), the mana it
/// gains, whether it is meant as the death blow and its index among the attack's hits.
/// </summary>
public class HitData
{
    public AttackLevel AttackLevel;
    public float Damage;
    public float Mana;
    public bool DeathBlow;
    public int HitIndex;
}
