using UnityEngine;

/// <summary>
/// The stats of the character on a board node: its name ("Name") and rating ("Rating"). It is
/// ready once it has been set up (Init).
/// </summary>
public class CharacterStatsPanel : MonoBehaviour
{
    private UILabel _name;
    private UILabel _rating;

    public bool IsReady { get; private set; }

    public void Init(EB.Action onReady)
    {
        _name = EB.Util.FindComponent<UILabel>(gameObject, "Name");
        _rating = EB.Util.FindComponent<UILabel>(gameObject, "Rating");
        IsReady = true;
        onReady();
    }

    public void Refresh(Quests.MapTile tile, HeroData actor, EB.Action onRefreshed)
    {
        FuseUtil.SafeSetText(_name, actor.blueprintId);
        _rating.text = actor.heroRating.ToString();
        onRefreshed();
    }
}
