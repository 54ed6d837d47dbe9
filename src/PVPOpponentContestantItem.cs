/*
 * Drives one opponent card on a PVP matchup screen. Configure or Refresh loads a PVPOpponent,
 * totals its hero ratings, rates the matchup against the player's total rating and fills the
 * labels. The three protected state overrides build hero detail widgets into a grid only when the
 * list is still empty: either a preview with one best hero and placeholders, or the full team.
 * They then play named transitions and chain widget state changes through coroutines before
 * invoking the caller's completion action. FadeIn and FadeOut set _isVisible, and every state
 * override returns early while it is false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EB.Sparx;

/// <summary>
/// An opponent-side contestant card whose widget list in _heroDetailItems is shared by the refresh,
/// matchup-rating and state-change methods below.
/// </summary>
public class PVPOpponentContestantItem : PVPContestantItem
{
    /// <summary>
    /// Names looked up on _transition with GetTransition; a name missing from the transition set
    /// makes the calling method log or skip its step.
    /// </summary>
    private const string kOpponentSelectedTransitionName = "OpponentSelected";
    private const string kLockedInTransitionName = "LockedIn";
    private const string kHideTeamTransitionName = "HideTeam";
    private const string kShowTeamTransitionName = "ShowTeam";

    /// <summary>
    /// Input to Configure. ItemSelected is wired to clicks only when it is set, and
    /// ResumingFromFight makes the last fought matchup animate its result in the locked-in state.
    /// </summary>
    public class Parameters {
        public PVPOpponent Opponent;
        public int PlayerTotalHeroRating;
        public EB.Action<PVPOpponentContestantItem> ItemSelected;
        public bool ResumingFromFight;
    }

    /// <summary>
    /// True for any negative opponent Uid; set on every SetMatchData call with a non-null opponent.
    /// </summary>
    public bool IsSpecialTeam { get; private set; }

    [Header("Tweakables")]
    [SerializeField] private float _opponentSelectWidth;
    [SerializeField] private float _expandedWidth;
    /// <summary>
    /// Frame colours for the difficulty container, picked by CalculateDifficulty from the rating
    /// ratio.
    /// </summary>
    [SerializeField] private Color _easyColor;
    [SerializeField] private Color _mediumColor;
    [SerializeField] private Color _hardColor;
    [Header("Prefab")]
    [SerializeField] private GameObject _heroPortraitPrefab;
    [SerializeField] private GameObject _heroPortraitUnknownPrefab;
    [SerializeField] private GameObject _heroDetailWidgetPrefab;
    [Header("Internal")]
    [SerializeField] private AlignUIElements _opponentNameAligner;
    [SerializeField] private AlignUIElements _teamInfoAligner;
    [SerializeField] private UILabel _opponentTagLabel;
    [SerializeField] private UILabel _opponentTotalRatingLabel;
    [SerializeField] private UILabel _opponentNameLabel;
    [SerializeField] private UILabel _teamDifficultyLabel;
    [SerializeField] private GameObject _selectionContainer;
    [SerializeField] private UIGrid _heroDetailGrid;
    [SerializeField] private UISprite _bg;
    [SerializeField] private GameObject _fightWinsContainer;
    [SerializeField] private GameObject _infoButtonContainer;
    [SerializeField] private GameObject _opponentSelectContainer;
    [SerializeField] private GameObject _difficultyContainer;
    /// <summary>
    /// _selectionTransition shows the selected look; _transition holds the In/Out fades plus the
    /// named transitions used by the state overrides.
    /// </summary>
    [SerializeField] private UITransition _selectionTransition;
    [SerializeField] private UITransition _transition;

    private PVPOpponent _opponent;
    private HeroPortrait _bestHeroPortrait;
    private string _contestantTag;
    private string _contestantName;
    private int _totalHeroRating;
    /// <summary>
    /// Sum of each hero's rating times the multiplier for its matchup's AI difficulty, truncated
    /// per hero; it only feeds the difficulty label, while _totalHeroRating is what is displayed.
    /// </summary>
    private int _totalDifficultyAdjustedHeroRating;
    private Parameters _data;
    private bool _selected;
    private bool _isCurrentOpponent;
    /// <summary>
    /// Starts true so a freshly configured card can enter states before any fade has run.
    /// </summary>
    private bool _isVisible = true;

    /// <summary>
    /// Empty until a state override builds it, and never cleared here, so widgets are built once
    /// and then only refreshed.
    /// </summary>
    private List<PVPHeroDetailWidget> _heroDetailItems = new List<PVPHeroDetailWidget>();

    /// <summary>
    /// The setter replays the selection animation on every assignment, even when the value does not
    /// change.
    /// </summary>
    public bool IsSelected {
        get { return _selected; }
        set { _selected = value; SetSelectedDisplay(_selected);}
    }

    public PVPOpponent Opponent {
        get { return _opponent; }
    }

    /// <summary>
    /// With a null p, the data refresh and the click wiring are both skipped, but the info button
    /// is still wired and the selection visual is still reset.
    /// </summary>
    public void Configure(Parameters p) {
        _data = p;
        if (p != null) {
            Refresh(p.Opponent, p.PlayerTotalHeroRating);
        }
        var handler = _selectionContainer.FindComponent<BasicInputHandler>();
        if (p != null && p.ItemSelected != null && handler != null) {
            handler.SetOnClickEvent(OnClicked);
        }
        // Enable info container input handler
        var infoButtonHandler = _infoButtonContainer.FindComponent<BasicInputHandler>();
        if (infoButtonHandler != null) {
            infoButtonHandler.SetOnClickEvent(OnInfoButtonClicked);
        }
        if (_selectionTransition != null) {
            // Snaps the selection visual to its starting pose so a reused card does not show a
            // leftover selected look.
            _selectionTransition.In.JumpToStart();
        }
    }

    /// <summary>
    /// Order matters: SetMatchData fills the totals and _opponent that CalculateDifficulty and
    /// UpdateDisplay read. RefreshHeroDetailItems only touches widgets that already exist, so on a
    /// first Configure it does nothing.
    /// </summary>
    public void Refresh(PVPOpponent opponent, int playerTotalHeroRating) {
        SetMatchData(opponent);
        CalculateDifficulty(playerTotalHeroRating);
        RefreshHeroDetailItems(opponent);
        UpdateDisplay();
    }

    /// <summary>
    /// Returns null for a negative or out-of-range index, or for a slot holding a null widget.
    /// </summary>
    public HeroData GetHeroAtIndex(int index) {
        HeroData heroData = null;
        if(_heroDetailItems.Count > index && index >= 0 && _heroDetailItems[index] != null) {
            heroData = _heroDetailItems[index].HeroData;
        }
        return heroData;
    }

    /// <summary>
    /// When no HideTeam transition exists, completed is never invoked.
    /// </summary>
    public void HideTeam(EB.Action completed) {
        var transition = _transition.GetTransition(kHideTeamTransitionName);
        if (transition != null) {
            transition.Play(completed);
        }
    }

    /// <summary>
    /// When _transition is null, neither the visibility flag nor completed is touched.
    /// </summary>
    public void FadeIn(bool skipAnim, EB.Action completed = null) {
        if (_transition != null) {
            if (!skipAnim) {
                // The flag changes only once the fade finishes, so state changes requested
                // mid-fade still see the old visibility.
                _transition.In.Play(EB.SafeAction.Wrap(this, ()=>{
                    _isVisible = true;
                    FuseUtil.SafeInvoke(completed);
                }));
            }
            else {
                _transition.In.JumpToEnd();
                _isVisible = true;
                FuseUtil.SafeInvoke(completed);
            }
        }
    }

    public void FadeOut(bool skipAnim, EB.Action completed = null) {
        if (_transition != null) {
            if (!skipAnim) {
                _transition.Out.Play(EB.SafeAction.Wrap(this, ()=>{
                    _isVisible = false;
                    FuseUtil.SafeInvoke(completed);
                }));
            } else {
                _transition.Out.JumpToEnd();
                _isVisible = false;
                FuseUtil.SafeInvoke(completed);
            }
        }
    }

    /// <summary>
    /// Ratings are applied by index. Extra ratings are ignored and widgets without a rating keep
    /// their current value.
    /// </summary>
    public void UpdateMatchupRatings(List<PVPHeroDetailWidget.MatchupRating> ratings) {
        for(int i = 0; i < _heroDetailItems.Count; ++i) {
            if (i < ratings.Count && _heroDetailItems[i] != null) {
                _heroDetailItems[i].SetMatchupRating(ratings[i]);
            }
        }
    }

    public void UpdateMatchupHeroRatings(List<int> modifiedHeroRating) {
        for(int i = 0; i < _heroDetailItems.Count; ++i) {
            if (i < modifiedHeroRating.Count && _heroDetailItems[i] != null) {
                _heroDetailItems[i].SetMatchupHeroRating(modifiedHeroRating[i]);
            }
        }
    }

    private void SetMatchData(PVPOpponent opponent) {
        if (opponent != null) {
            IsSpecialTeam = opponent.Uid < 0;

            _opponent = opponent;
            _contestantTag = _opponent.UserData.Tag;
            _contestantName = NGUIText.CleanInvalidSurrogateCharacters(_opponent.UserData.Name);
            // Totals are reset so that repeated Refresh calls do not accumulate ratings.
            _totalHeroRating = 0;
            _totalDifficultyAdjustedHeroRating = 0;

            // Disable info button if this is a bot
            if (_opponent.Uid == -1) {
                FuseUtil.SafeSetActive(_infoButtonContainer, false);
            }else {
                FuseUtil.SafeSetActive(_infoButtonContainer, true);
            }

            // Matchups is indexed by team slot here, so it must have at least Team.Count entries.
            for(int i = 0; i < opponent.Team.Count; ++i) {
                BCGUserHero hero = opponent.Team[i];
                int heroRating = hero.AttributeData.HeroRating;
                _totalHeroRating += heroRating;

                PVPMatchup m = opponent.Matchups[i];
                string difficulty = string.Empty;
                // When the matchup's hero does not match the team slot, the empty difficulty
                // string is passed to the multiplier lookup instead of the AI difficulty.
                if (string.Equals(hero.Blueprint, m.OpponentHero)) {
                    difficulty = m.AIDifficulty;
                }else{
                    EB.Debug.LogError("PVPMatchupList is not consistent with PVPTeamList");
                }

                // Each product is truncated separately. For example, a rating of 333 with a
                // multiplier of 1.5 gives 499.5 and adds 499.
                _totalDifficultyAdjustedHeroRating += (int)(heroRating * PVPUtil.GetOpponentMatchupDifficultyBCGRatingMultiplier(difficulty));
            }
        } else {
            EB.Debug.LogError("SetMatchData - match is null or out of bounds error");
        }
    }

    /// <summary>
    /// Forwards this card, not the clicked object, to the ItemSelected callback.
    /// </summary>
    void OnClicked(GameObject go) {
        if (_data != null) {
            FuseUtil.SafeInvoke(_data.ItemSelected, this);
        }
    }

    void OnInfoButtonClicked(GameObject go) {
        if (_opponent != null) {

            // The id is built from the opponent's Uid in both branches, so a Uid -1 popup still
            // carries id -1 even though its profile comes from the local user.
            var id = new EB.Sparx.Id(_opponent.Uid);

            if (_opponent.Uid == -1) {
                // When the profile manager is not connected, the click does nothing.
                if (Hub.Instance.UserProfileManager.SafeIsConnected() == true) {
                    Hub.Instance.UserProfileManager.GetProfile(Hub.Instance.LoginManager.LocalUserId, false, EB.SafeAction.Wrap(this, 
                        (string err, EB.Sparx.UserProfile profile) => {
                            if (!string.IsNullOrEmpty(err)) {
                                EB.Debug.LogWarning("User profile error ({0})!", err);
                                return;
                            }

                            // Builds a profile from the opponent's data combined with the local
                            // user's fetched profile, since no profile is fetched for this
                            // opponent's id.
                            var pp = PVPUtil.CreateFakeUserProfile(_opponent, UserProfile.CreateFromSparx(profile));
                            var popup = new PlayerProfilePopup.Parameters() { ID = id, PlayerProfile = pp };
                            WindowManager.Instance.Open(FuseWindowLayer.Popup, "PlayerProfilePopup", new WindowManager.WindowInitInfo { data = popup });
                        }));
                }
            } else {
                // Get actual sparx info
                if (Hub.Instance.UserProfileManager.SafeIsConnected() == true) {
                    Hub.Instance.UserProfileManager.GetProfile(id, false, EB.SafeAction.Wrap(this, 
                        (string err, EB.Sparx.UserProfile profile) => {
                            if (!string.IsNullOrEmpty(err)) {
                                EB.Debug.LogWarning("User profile error ({0})!", err);
                                return;
                            }

                            // A null profile with no error string opens no popup.
                            if (profile != null) {
                                var popup = new PlayerProfilePopup.Parameters() { ID = id, PlayerProfile = UserProfile.CreateFromSparx(profile) };
                                WindowManager.Instance.Open(FuseWindowLayer.Popup, "PlayerProfilePopup", new WindowManager.WindowInitInfo { data = popup });
                            }
                    }));
                }
            }
        }
    }

    /// <summary>
    /// The opposite animation is snapped to its end before the new one plays, so the In and Out
    /// animations never run over each other.
    /// </summary>
    private void SetSelectedDisplay(bool selected) {
        if (_selectionTransition != null) {
            if (selected) {
                if (_selectionTransition.Out.IsPlaying) {
                    _selectionTransition.Out.JumpToEnd();
                }
                _selectionTransition.In.Play();
            } else {
                if (_selectionTransition.In.IsPlaying) {
                    _selectionTransition.In.JumpToEnd();
                }
                _selectionTransition.Out.Play();
            }
        }
    }

    /// <summary>
    /// Needs _opponent to be set, because the fight wins text reads its Matchups.
    /// </summary>
    void UpdateDisplay() {
        if (_opponentTagLabel != null) {
            string tag = AllianceUtil.FormatTag(_contestantTag);
            // The tag label is hidden entirely when the formatted tag is empty.
            _opponentTagLabel.cachedGameObject.SetActive(!string.IsNullOrEmpty(tag));
            _opponentTagLabel.text = tag;
        }

        if(string.IsNullOrEmpty(_contestantName)) {
            // A null or empty name falls back to the ID_UI_PVP_MATCHUP_EMPTY_PLAYER_NAME key.
            FuseUIUtil.TruncateWithEllipsis(_opponentNameLabel, "ID_UI_PVP_MATCHUP_EMPTY_PLAYER_NAME");
        }else {
            FuseUIUtil.TruncateWithEllipsis(_opponentNameLabel, _contestantName);
        }

        // Realigns the name row after its text may have changed width.
        FuseUIUtil.SafeRefreshAlignedObjects(_opponentNameAligner);

        _opponentTotalRatingLabel.text = _totalHeroRating.ToString();

        // Cause the tag aligner to reposition on the next frame because it does
        // not seem to reposition on the same frame as the player name aliger for
        // some reason.
        EB.Coroutines.NextFrame(EB.SafeAction.Wrap(this, () => {
            FuseUIUtil.SafeReposition(_teamInfoAligner);
        }));

        // Update fight wins
        UILabel fightWinsLabel = _fightWinsContainer.FindComponent<UILabel>();
        if (fightWinsLabel != null) {
            int total = _opponent.Matchups.Count;
            // Shows wins against the matchup count, for example 2 and 3 when two of three matchups
            // count as Won.
            fightWinsLabel.text = EB.Localizer.Format("ID_UI_PVP_MATCHUP_FIGHT_WINS", GetOpponentWins().ToString(), total);
        }
    }

    /// <summary>
    /// Prefers a hero whose SpecialTeamFlag is "r" over one without it, then the higher rating
    /// among heroes with the same flag as the current pick; ties keep the earlier hero. For
    /// example, with A (no flag, 500), B ("r", 300) and C ("r", 400), the pick moves from A to B to
    /// C.
    /// </summary>
    private HeroData GetBestHero(List<HeroData> heroes) {
        HeroData h = null;

        if(!FuseUtil.IsNullOrEmpty(heroes)) {
            h = heroes[0];
        }

        for (int i = 0; i < heroes.Count; ++i) {
            if (heroes[i].userHero.SpecialTeamFlag == "r" &&
                h.userHero.SpecialTeamFlag != "r") {

                h = heroes[i];

            } else if (heroes[i].userHero.SpecialTeamFlag == h.userHero.SpecialTeamFlag &&
                       heroes[i].heroRating > h.heroRating) {

                h = heroes[i];

            }
        }

        return h;
    }

    /// <summary>
    /// Full-team layout: one widget and one real portrait per hero that converts to HeroData, in
    /// team order, so widget i matches team slot i and matchup i.
    /// </summary>
    private void CreateHeroDetailItems() {
        // Convert BCGUser to HeroData
        var heroes = new List<HeroData>();
        for(int i = 0; i < _opponent.Team.Count; ++i) {
            var data = HeroData.Create(_opponent.Team[i]);
            if (data != null) {
                heroes.Add(data);
            }
        }

        // Add HeroPortraits to each sparx user
        for(int i = 0; i < heroes.Count; ++i) {
            var h = heroes[i];
            var hero = CreateHeroDetailWidget(h);
            _heroDetailItems.Add(hero);

            // Instantiate displayed hero portrait
            var portraitObj = GameObject.Instantiate(_heroPortraitPrefab, Vector3.zero, Quaternion.identity);
            var portrait = portraitObj.GetComponent<HeroPortrait>();
            portrait.SetEnabledItems(HeroPortrait.Items.None);
            portrait.data = heroes[i];
            // Nearly invisible until the portrait reports its resize, so it does not flash at the
            // wrong size.
            portrait.alpha = 0.01f;

            // Mirror portraits if this is RTL
            var texture = portrait.gameObject.FindComponent<UITextureRef>();
            if (texture != null) {
                
                // Mirroring is decided only when an enclosing Window is found; otherwise the
                // texture keeps the flip from the prefab.
                var pvpWindow = gameObject.FindComponentUpwards<Window>();
                if (pvpWindow != null) {
                    var mirror = false;
                    if (EB.Localizer.CurrentLanguageIsRightToLeft() == true && pvpWindow.IsRtLFlipEnabled() == true) {
                        mirror = true;
                    }

                    texture.flip = mirror == true ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
                }
            }

            // Declared first so the lambda can unsubscribe itself, which makes it run only on the
            // first resize.
            var resizeCompleted = (EB.Action)null;
            resizeCompleted = EB.SafeAction.Wrap(this, () => {
                portrait.onResizeComplete -= resizeCompleted;
                portrait.alpha = 1f;
            });
            portrait.onResizeComplete += resizeCompleted;

            hero.SetPortrait(portrait.gameObject);
        }

        for(int i = 0; i < _heroDetailItems.Count; ++i) {
            // true is the skip-animation argument, so the widgets appear in Preview at once.
            _heroDetailItems[i].SetState(PVPHeroDetailWidget.State.Preview, true);
        }

        _heroDetailGrid.gameObject.SetActive(true);

        // The grid is repositioned a frame later so the newly added children are laid out.
        EB.Coroutines.NextFrame(EB.SafeAction.Wrap(this, () => {
            _heroDetailGrid.Reposition();
        }));
    }

    /// <summary>
    /// Preview layout: the best hero goes first with a real portrait showing health, and the rest
    /// follow in team order with unknown placeholders. Widget indexes therefore do not match team
    /// slots in this layout.
    /// </summary>
    private void CreateTeamPreviewHeroDetailItems() {
        // Convert BCGUser to HeroData
        var heroes = new List<HeroData>();
        for(int i = 0; i < _opponent.Team.Count; ++i) {
            var data = HeroData.Create(_opponent.Team[i]);
            if (data != null) {
                heroes.Add(data);
            }
        }

        var bestHero = GetBestHero(heroes);

        // Add best hero widget
        var hdw1 = CreateHeroDetailWidget(bestHero);
        _heroDetailItems.Add(hdw1);

        // Add HeroPortrait widget
        var portraitObj = GameObject.Instantiate(_heroPortraitPrefab, Vector3.zero, Quaternion.identity);
        var portrait = portraitObj.GetComponent<HeroPortrait>();
        hdw1.SetPortrait(portrait.gameObject);

        portrait.SetEnabledItems(HeroPortrait.Items.Health);
        portrait.data = bestHero;
        portrait.alpha = 0.01f;
        // Clicking the real portrait acts like clicking the card.
        portrait.onClickCallback = EB.SafeAction.Wrap(this, (IGridItem item) => {
            OnClicked(gameObject);
        });

        var resizeCompleted = (EB.Action)null;
        resizeCompleted = EB.SafeAction.Wrap(this, () => {
            portrait.onResizeComplete -= resizeCompleted;
            portrait.alpha = 1f;
        });
        portrait.onResizeComplete += resizeCompleted; 

        // Computed once and reused for every placeholder, unlike the full layout, which checks per
        // portrait.
        var mirror = false;
        var pvpWindow = gameObject.FindComponentUpwards<Window>();
        if (pvpWindow != null) {
            if (EB.Localizer.CurrentLanguageIsRightToLeft() == true && pvpWindow.IsRtLFlipEnabled() == true) {
                mirror = true;
            }
        }

        // Create unknown widgets
        for(int i = 0; i < heroes.Count; ++i) {
            var h = heroes[i];
            // A reference comparison, so exactly the one picked entry is skipped, even if another
            // hero holds equal data.
            if (h != bestHero) {
                var hdw2 = CreateHeroDetailWidget(h);
                _heroDetailItems.Add(hdw2);

                var unknownPortraitObj = GameObject.Instantiate(_heroPortraitUnknownPrefab, Vector3.zero, Quaternion.identity);
                hdw2.SetPortrait(unknownPortraitObj);

                var texture = unknownPortraitObj.FindComponent<UITextureRef>();
                if (texture != null) {
                    texture.flip = mirror == true ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
                }

                var input = unknownPortraitObj.FindComponent<BasicInputHandler>();
                if (input != null) {
                    input.SetOnClickEvent(EB.SafeAction.Wrap(this, (GameObject go) => {
                        OnClicked(go);
                    }));
                }
            }
        }

        _heroDetailGrid.gameObject.SetActive(true);

        EB.Coroutines.NextFrame(EB.SafeAction.Wrap(this, () => {
            _heroDetailGrid.Reposition();

            // Unlike the full layout, Preview is set only after the reposition in the next frame.
            for(int i = 0; i < _heroDetailItems.Count; ++i) {
                _heroDetailItems[i].SetState(PVPHeroDetailWidget.State.Preview, true);
            }
        }));
    }

    /// <summary>
    /// Writes team slot i into widget i and into its HeroPortrait, if it has one. Widgets past the
    /// team size are left unchanged.
    /// </summary>
    private void RefreshHeroDetailItems(PVPOpponent opponent) {
        for(int i = 0; i < _heroDetailItems.Count; ++i) {
            if (i < opponent.Team.Count) {
            
                HeroData data = HeroData.Create(opponent.Team[i]);
                _heroDetailItems[i].SetData(data);

                HeroPortrait hp = _heroDetailItems[i].Portrait.FindComponent<HeroPortrait>();
                if (hp != null) {
                    hp.data = data;
                }

            }
        }
    }

    /// <summary>
    /// Brings every slot up to a real portrait. Slots whose portrait has a HeroPortrait just get
    /// new data; other slots receive a fresh portrait from _heroPortraitPrefab through SetPortrait.
    /// </summary>
    private void AddHeroPortraits() {
        // Convert BCGUser to HeroData
        var heroes = new List<HeroData>();
        for(int i = 0; i < _opponent.Team.Count; ++i) {
            var data = HeroData.Create(_opponent.Team[i]);
            if (data != null) {
                heroes.Add(data);
            }
        }
        
        // Set state to full data
        for(int i = 0; i < heroes.Count; ++i) {
            // Heroes beyond the existing widget count are ignored; no widgets are created here.
            if (i < _heroDetailItems.Count) {
                var item = _heroDetailItems[i];
                if (item.Portrait != null) {
                    HeroPortrait hp = item.Portrait.FindComponent<HeroPortrait>();
                    if(hp != null) {
                        hp.data = heroes[i];
                        continue;
                    }
                }

                // Instantiate displayed hero portrait
                var portraitObj = GameObject.Instantiate(_heroPortraitPrefab, Vector3.zero, Quaternion.identity);
                var portrait = portraitObj.GetComponent<HeroPortrait>();
                portrait.data = heroes[i];
                item.SetPortrait(portrait.gameObject);
            }
        }
    }

    /// <summary>
    /// Builds the preview once, hides fight wins and snaps OpponentSelected to its start. completed
    /// is invoked at once, without waiting for any animation.
    /// </summary>
    protected override void SetOpponentSelectState(bool skipAnim, EB.Action completed = null) {
        if (_isVisible == false) {
            return;
        }

        // Create HeroDetailItems if they don't already exist
        //  This needs to happen because HeroDetailItems are
        //  not instantiated for future widgets
        if(_heroDetailItems.Count == 0) {
            CreateTeamPreviewHeroDetailItems();
        }

        FuseUtil.SafeSetActive(_fightWinsContainer, false);

        // Play animation transitions
        if (_transition != null) {
            UITransition.Transition trans = _transition.GetTransition(kOpponentSelectedTransitionName);
            trans.JumpToStart();
        }
        // Call completed action
        FuseUtil.SafeInvoke(completed);
    }

    /// <summary>
    /// Sequence: OpponentSelected plays or jumps to its end, then widgets are built or refreshed,
    /// then all move to FullData, then ShowTeam plays, and only then does completed fire. Returning
    /// early on invisibility or a null transition leaves completed uninvoked.
    /// </summary>
    protected override void SetHeroOrderSelectState(bool skipAnim, EB.Action completed = null) {
        if (_isVisible == false) {
            return;
        }

        if (_transition == null) {
            EB.Debug.LogError("Transition is null");
            return;
        }

        FuseUtil.SafeSetActive(_fightWinsContainer, false);

        var transitionCompleted = EB.SafeAction.Wrap(this, () => {
            // Create hero detail items if they don't already exist
            if(_heroDetailItems.Count == 0) {
                // First entry builds the full team layout straight away, skipping the preview.
                CreateHeroDetailItems();
            }else {
                // Refresh current hero detail items with new data
                for(int i = 0; i < _heroDetailItems.Count; ++i) {
                    if (i < _opponent.Team.Count) {
                        HeroData data = HeroData.Create(_opponent.Team[i]);
                        _heroDetailItems[i].SetData(data);
                    }
                }

                AddHeroPortraits();
            }

            // The widgets always switch without animation here; skipAnim only decides whether
            // ShowTeam plays.
            StartCoroutine(SetHeroDetailItemsFullDataState(true, EB.SafeAction.Wrap(this, () => {
                // Play team transition
                if (!skipAnim) {
                    UITransition.Transition trans = _transition.GetTransition(kShowTeamTransitionName);
                    if (trans != null) {
                        trans.Play(completed);
                    }else {
                        // With ShowTeam missing, completed is never invoked.
                        EB.Debug.LogError("Transition {0} not found", kShowTeamTransitionName);
                    }
                }
                else
                {
                    FuseUtil.SafeInvoke(completed);
                }
            })));
        });

        // Play animation transitions
        var trans = _transition.GetTransition(kOpponentSelectedTransitionName);
        if (trans != null) {
            trans.JumpToStart();
            if (!skipAnim) {
                trans.Play(transitionCompleted);
            }else {
                trans.JumpToEnd();
                FuseUtil.SafeInvoke(transitionCompleted);
            }
        } else {
            EB.Debug.LogError("Transition {0} not found", kOpponentSelectedTransitionName);
        }
    }

    /// <summary>
    /// Locked in: the team reveal is forced to its end, fight wins are shown, LockedIn plays, and
    /// then each widget moves to its fight result before completed fires.
    /// </summary>
    protected override void SetLockedInState(bool skipAnim, EB.Action completed = null) {
        if (_isVisible == false) {
            return;
        }

        // Create HeroDetailItems if they don't already exist
        //  This needs to happen because HeroDetailItems are
        //  not instantiated for future widgets
        if(_heroDetailItems.Count == 0) {
            // A card reaching this state without a preview gets the full team layout.
            CreateHeroDetailItems();
        }

        var transTaeamReveal = _transition.GetTransition(kOpponentSelectedTransitionName);
        transTaeamReveal.JumpToEnd();

        FuseUtil.SafeSetActive(_fightWinsContainer, true);
        UIAnchor fightWinAnchor = _fightWinsContainer.FindComponent<UIAnchor>();
        if (fightWinAnchor != null) {
            fightWinAnchor.enabled = true;
        }

        var transCompleted = EB.SafeAction.Wrap(this, () => {
            // Starts on this component, so completed waits on the coroutine that sets fight
            // results.
            StartCoroutine(SetHeroDetailItemsFightResultState(completed));
        });

        // Play animation transition
        if (_transition != null) {
            UITransition.Transition trans = _transition.GetTransition(kLockedInTransitionName);
            trans.JumpToStart();
            if (!skipAnim) {
                trans.Play(transCompleted);
            } else {
                trans.JumpToEnd();
                FuseUtil.SafeInvoke(transCompleted);
            }
        } else {
            EB.Debug.LogWarning("Transition not foundLockedIn");
        }
    }

    /// <summary>
    /// Moves every widget to FullData and yields each frame until all of their callbacks have
    /// counted in. An empty list completes on the first run.
    /// </summary>
    IEnumerator SetHeroDetailItemsFullDataState(bool skipAnim, EB.Action completed) {
        int numCompleted = 0;

        for(int i = 0; i < _heroDetailItems.Count; ++i) {
            PVPHeroDetailWidget item = _heroDetailItems[i];
            item.SetState(PVPHeroDetailWidget.State.FullData, skipAnim, EB.SafeAction.Wrap(this, () => {
                numCompleted++;
            }));
        }

        // Relies on every widget invoking its callback; one that never does keeps this coroutine
        // waiting.
        while(numCompleted < _heroDetailItems.Count) {
            yield return null;
        }

        FuseUtil.SafeInvoke(completed);
    }

    IEnumerator SetHeroDetailItemsFightResultState(EB.Action completed) {
        int numCompleted = 0;

        // Detemine the last item to display win/loss state, skip this item during first loop
        //  so that we can animate the last fight result!
        int lastWinLossIndex = 0;
        // For example, results Won, Lost, NotFought give lastWinLossIndex 1; if no matchup was
        // fought it stays 0.
        for(int i = 0; i < _heroDetailItems.Count; ++i) {
            PVPHeroDetailWidget detail = _heroDetailItems[i];
            detail.FightResult = GetFightResult(i);
            if(detail.FightResult != PVPHeroDetailWidget.FightResultType.NotFought) {
                lastWinLossIndex = i;
            }
        }


        for(int i = 0; i < _heroDetailItems.Count; ++i) {

            // Reads _data, so the card must have been configured with parameters. Only the most
            // recent fought result animates, and only when returning from a fight.
            bool animateFightResult = _data.ResumingFromFight && i == lastWinLossIndex;

            PVPHeroDetailWidget detail = _heroDetailItems[i];
            // The second argument is the skip-animation flag, so every other widget switches
            // instantly.
            detail.SetState(PVPHeroDetailWidget.State.FightResults, !animateFightResult, EB.SafeAction.Wrap(this, () => {
                numCompleted++;
            }));

        }

        while(numCompleted < _heroDetailItems.Count) {
            yield return null;
        }

        FuseUtil.SafeInvoke(completed);
    }

    /// <summary>
    /// Counts the matchups that GetFightResult marks Won for the opponent. Returns 0 when no
    /// opponent is set.
    /// </summary>
    private int GetOpponentWins() {
        int wins = 0;
        if (_opponent != null) {
            for (int i = 0; i < _opponent.Matchups.Count; ++i) {
                if (GetFightResult(i) == PVPHeroDetailWidget.FightResultType.Won) {
                    wins++;
                }
            }
        }
        return wins;
    }

    /// <summary>
    /// Maps outcomes from the opponent's side. NONE gives NotFought; LOST, UNKNOWN, CRASH,
    /// DISCONNECT and TIMEOUT give Won for the opponent. Any other outcome, a null matchup or an
    /// index past the matchups stays Lost.
    /// </summary>
    private PVPHeroDetailWidget.FightResultType GetFightResult(int index) {
        var result = PVPHeroDetailWidget.FightResultType.Lost;

        if(index < _opponent.Matchups.Count) {
            PVPMatchup matchup = _opponent.Matchups[index];
            if (matchup != null) {
                if (matchup.Outcome == eBattleResult.NONE) {
                    result = PVPHeroDetailWidget.FightResultType.NotFought;
                }else if (matchup.Outcome == eBattleResult.LOST ||
                            matchup.Outcome == eBattleResult.UNKNOWN ||
                            matchup.Outcome == eBattleResult.CRASH ||
                            matchup.Outcome == eBattleResult.DISCONNECT ||
                            matchup.Outcome == eBattleResult.TIMEOUT) {
                    result = PVPHeroDetailWidget.FightResultType.Won;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Adds the prefab as a grid child. Returns null if the prefab or grid is missing or the child
    /// lacks the component, and callers still add that null to the list.
    /// </summary>
    private PVPHeroDetailWidget CreateHeroDetailWidget(HeroData hero) {
        PVPHeroDetailWidget heroDetailWidget = null;
        if (_heroDetailWidgetPrefab != null && _heroDetailGrid != null) {
            GameObject heroDetailObj = NGUITools.AddChild(_heroDetailGrid.gameObject, _heroDetailWidgetPrefab);
            heroDetailWidget = heroDetailObj.FindComponent<PVPHeroDetailWidget>();
            if (heroDetailWidget != null) {
                heroDetailWidget.SetData(hero);
            }else {
                EB.Debug.LogError("PVPOpponentHeroDetailWidget not found");
            }
        }
        return heroDetailWidget;
    }

    /// <summary>
    /// Compares the difficulty-adjusted enemy total with the player's total to choose the label
    /// text and frame colour.
    /// </summary>
    private void CalculateDifficulty(int playerTotalHeroRating) {
        UISprite frame = _difficultyContainer.FindComponent<UISprite>();

        if (_teamDifficultyLabel != null) {
            float enemyTotalRating = _totalDifficultyAdjustedHeroRating;
            // Either total being zero selects Easy and also avoids dividing by zero.
            if (playerTotalHeroRating == 0f || enemyTotalRating == 0f) {   // Exception: Player team rating is 0 (empty list) OR enemy team rating is 0
                _teamDifficultyLabel.text = EB.Localizer.GetString("ID_UI_PVP_DIFFICULTY_EASY");
                if (frame != null) {
                    frame.color = _easyColor;
                }
            }else {
                // For example, 1200 against 1000 gives 1.2, which is Medium. 1600 gives 1.6, which
                // is Hard, and 900 gives 0.9, which stays Easy.
                float ratio = enemyTotalRating / (float)playerTotalHeroRating;

                string difficultyStr = "ID_UI_PVP_DIFFICULTY_EASY";
                Color difficultyCol = _easyColor;
                if      (ratio >= 1.0f  && ratio < 1.5f) {
                    difficultyStr = "ID_UI_PVP_DIFFICULTY_MEDIUM";
                    difficultyCol = _mediumColor;
                }else if(ratio >= 1.5f) {
                    difficultyStr = "ID_UI_PVP_DIFFICULTY_HARD";
                    difficultyCol = _hardColor;
                }

                _teamDifficultyLabel.text = EB.Localizer.GetString(difficultyStr);
                if (frame != null) {
                    frame.color = difficultyCol;
                }
            }
        }
    }
}
