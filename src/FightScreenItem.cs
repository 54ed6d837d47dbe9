/// <summary>
/// Values 0–2 naming the quest, special event and PvP fight screen items.
/// </summary>
public enum FightScreenItem
{
    QUEST = 0,
    SPECIAL_EVENT = 1,
    PVP = 2
}
