/// <summary>
/// Buff trigger rates numbered 0–3: none, update, once, repeat.
/// </summary>
public enum BuffTriggerRate
{
    none = 0,
    update = 1,
    once = 2,
    repeat = 3
}
