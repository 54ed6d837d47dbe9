/// <summary>
/// A serializable SharedComponentReference of SelectTimer that adds no members.
/// </summary>
[System.Serializable]
public class TimerSharedComponent : SharedComponentReference<SelectTimer>
{
}
