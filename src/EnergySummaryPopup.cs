/// <summary>
/// A type with no members, so it holds no state.
/// </summary>
public class EnergySummaryPopup
{
}
