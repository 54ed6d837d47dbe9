/// <summary>
/// Who a buff targets; opp and opponent share value 2.
/// </summary>
public enum BuffTargetTypes
{
    none = 0,
    self = 1,
    opponent = 2,
    opp = 2,
    owner = 3,
    tower = 4
}
