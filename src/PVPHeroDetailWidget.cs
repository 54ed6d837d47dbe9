using UnityEngine;

/// <summary>
/// One hero of a PvP team on the matchup screen: its portrait, then its rating, then how its fight
/// went. Preview shows the portrait alone, full data adds the rating, fight results add the result.
/// </summary>
public class PVPHeroDetailWidget : MonoBehaviour
{
    public enum State
    {
        Preview,
        FullData,
        FightResults
    }

    /// <summary>
    /// For the hero this widget shows.
    /// </summary>
    public enum FightResultType
    {
        NotFought,
        Won,
        Lost
    }

    /// <summary>
    /// How the hero fares against the one it is matched with.
    /// </summary>
    public enum MatchupRating
    {
        Even,
        Advantage,
        Disadvantage
    }

    private const float ResultFadeSeconds = 0.5f;

    [SerializeField] private GameObject _portraitSlot;
    [SerializeField] private UILabel _ratingLabel;
    [SerializeField] private UISprite _matchupSprite;
    [SerializeField] private UISprite _resultSprite;

    public HeroData HeroData { get; private set; }

    public GameObject Portrait { get; private set; }

    public FightResultType FightResult { get; set; }

    public void SetData(HeroData data)
    {
        HeroData = data;
        SetMatchupHeroRating(data.heroRating);
    }

    public void SetMatchupHeroRating(int rating)
    {
        _ratingLabel.text = rating.ToString();
    }

    public void SetMatchupRating(MatchupRating rating)
    {
        _matchupSprite.spriteName = rating.ToString();
    }

    /// <summary>
    /// The portrait goes into the widget's slot, in place of the one before.
    /// </summary>
    public void SetPortrait(GameObject portrait)
    {
        if (Portrait != null)
        {
            Destroy(Portrait);
        }
        Portrait = portrait;
        portrait.transform.SetParent(_portraitSlot.transform, false);
        portrait.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Unless skipAnim, a result fades in and completed runs once it has.
    /// </summary>
    public void SetState(State state, bool skipAnim, EB.Action completed = null)
    {
        FuseUtil.SafeSetActive(_ratingLabel, state != State.Preview);
        bool showResult = state == State.FightResults && FightResult != FightResultType.NotFought;
        FuseUtil.SafeSetActive(_resultSprite, showResult);
        _resultSprite.spriteName = FightResult.ToString();
        if (!showResult || skipAnim)
        {
            FuseUtil.SafeInvoke(completed);
            return;
        }
        _resultSprite.alpha = 0f;
        TweenAlpha.Begin(_resultSprite.gameObject, ResultFadeSeconds, 1f);
        EB.Coroutines.SetTimeout(EB.SafeAction.Wrap(this, () => FuseUtil.SafeInvoke(completed)), (int)(ResultFadeSeconds * 1000));
    }
}
