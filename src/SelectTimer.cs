using UnityEngine;

/// <summary>
/// Counts down to an expiry time (seconds since 1970): a title and the time left, in hours and
/// minutes (days and hours when asked to show days and a day or more is left). At the expiry it
/// calls back once.
/// </summary>
public class SelectTimer : MonoBehaviour
{
    public class Configuration
    {
        // Whether the separator of the time blinks; the time here is shown without one.
        public bool blinkTimeSeparator;
        public int expiryTime;
        public bool showDays;
        public string title;
        public EB.Action onCompleteCallback;
    }

    private const int MinutesPerDay = 24 * 60;

    [SerializeField] private UILabel _titleLabel;
    [SerializeField] private UILabel _timeLabel;

    private Configuration _config;

    public void Set(Configuration config)
    {
        _config = config;
        FuseUtil.SafeSetText(_titleLabel, config.title);
        ShowTimeLeft();
    }

    void Update()
    {
        if (_config == null)
        {
            return;
        }
        ShowTimeLeft();
        if (EB.Time.Now >= _config.expiryTime)
        {
            EB.Action onComplete = _config.onCompleteCallback;
            _config = null;
            onComplete.SafeInvoke();
        }
    }

    private void ShowTimeLeft()
    {
        // Whole minutes, rounded up: the last minute shows as 1m until the expiry.
        int minutes = (Mathf.Max(0, _config.expiryTime - EB.Time.Now) + 59) / 60;
        _timeLabel.text = _config.showDays && minutes >= MinutesPerDay
            ? EB.Localizer.Format("ID_UI_TIMER_DAYS_HOURS", minutes / MinutesPerDay, minutes % MinutesPerDay / 60)
            : EB.Localizer.Format("ID_UI_TIMER_HOURS_MINUTES", minutes / 60, minutes % 60);
    }
}
