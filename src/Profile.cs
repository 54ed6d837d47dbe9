using System.Collections.Generic;

/// <summary>
/// The player's settings on this device: sound volumes, named numbers and the popups the player
/// asked not to see again. They are kept in memory for the session.
/// </summary>
public class Profile
{
    private static Profile _instance;

    public static Profile Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Profile();
            }
            return _instance;
        }
    }

    private readonly Dictionary<string, int> _intValues = new Dictionary<string, int>();
    private readonly HashSet<string> _ignoredPopups = new HashSet<string>();
    private readonly HashSet<string> _seenUnlocks = new HashSet<string>();

    public float MusicVol { get; set; } = 1f;

    public float SfxVol { get; set; } = 1f;

    /// <summary>
    /// A chat channel ("global", "alliance") is shown until the player turns it off.
    /// </summary>
    public bool IsChatChannelEnabled(string channel)
    {
        return GetIntValue("chat_" + channel, 1) != 0;
    }

    public void SetChatChannelEnabled(string channel, bool enabled)
    {
        SetIntValue("chat_" + channel, enabled ? 1 : 0, true);
    }

    public int GetIntValue(string key, int defaultValue)
    {
        int value;
        return _intValues.TryGetValue(key, out value) ? value : defaultValue;
    }

    public void SetIntValue(string key, int value, bool save)
    {
        _intValues[key] = value;
    }

    public void IgnorePopup(string popupName, bool ignore, bool save)
    {
        if (ignore)
        {
            _ignoredPopups.Add(popupName);
        }
        else
        {
            _ignoredPopups.Remove(popupName);
        }
    }

    /// <summary>
    /// Whether the player has seen the lock with this id open.
    /// </summary>
    public bool HasSeenUnlock(string lockId)
    {
        return _seenUnlocks.Contains(lockId);
    }

    public void SetUnlockSeen(string lockId, bool seen)
    {
        if (seen)
        {
            _seenUnlocks.Add(lockId);
        }
        else
        {
            _seenUnlocks.Remove(lockId);
        }
    }
}
