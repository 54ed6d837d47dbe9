using UnityEngine;
using System.Collections;

namespace SOLTALIX.UI.Social.Chat
{
    /// <summary>
    /// Model used to bind chat item data to chat item ui.
    /// </summary>
    public class ChatItemModel
    {
        public class ChatItemModelConfig
        {
            public string ChatAttributeAllianceTag = "atag";
            public string TagFormat = "[{0}]";
        }

        public static ChatItemModelConfig Config = new ChatItemModelConfig();

        /// <summary>
        /// Raised by SetSourceData on every assignment, even when the same or a null item is set
        /// again.
        /// </summary>
        public EB.Action OnDataChanged = null;

        protected EB.Sparx.ChatItem _sourceData = null;

        ///<summary>
        /// Sets the data to the chat item data source
        /// </summary>
        public virtual void SetSourceData(EB.Sparx.ChatItem data)
        {
            _sourceData = data;
            FuseUtil.SafeInvoke(OnDataChanged);
        }

        public virtual EB.Sparx.ChatItem GetSourceData()
        {
            return _sourceData;
        }

        public virtual Hashtable GetCustomData()
        {
            if (_sourceData != null)
            {
                return (_sourceData.attributes as Hashtable);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Check if the item is from local user.
        /// </summary>
        /// <param name="item">Item.</param>
        public virtual bool IsFromLocalUser(EB.Sparx.ChatItem item)
        {
            if (item != null)
            {
                EB.Sparx.Id uid = item.uid;
                // Stays Null when there is no hub or login manager, so the uid comparison then
                // decides the result.
                EB.Sparx.Id localUserId = EB.Sparx.Id.Null; // default to null
                if (EB.Sparx.Hub.Instance != null && EB.Sparx.Hub.Instance.LoginManager != null)
                {
                    localUserId = EB.Sparx.Hub.Instance.LoginManager.LocalUserId;
                }
                // Activity feed items never count as from the local user, even when their uid
                // matches.
                return (!item.activityfeed && uid == localUserId);

            }
            return false;
        }

        public virtual string GetIcon()
        {
            // The base model has no icon, and an empty string makes the presentation hide the icon
            // label.
            return string.Empty;
        }

        public virtual string GetUserName()
        {
            // Activity feed items show no sender name.
            if (_sourceData == null || _sourceData.activityfeed == true)
            {
                return string.Empty;
            }
            else
            {
                return _sourceData.name;
            }
        }

        public virtual string GetMessage()
        {
            if (_sourceData == null)
            {
                return string.Empty;
            }
            else
            {
                return _sourceData.filtered;
            }
        }

        public virtual bool IsActivityFeed()
        {
            if (_sourceData == null)
            {
                return false;
            }
            else
            {
                return _sourceData.activityfeed;
            }
        }

        /// <summary>
        /// Returns true only when the attributes give a total split count above zero; the out
        /// values stay 0 when there is no data.
        /// </summary>
        public virtual bool GetSplitPart(out int currentSplit, out int totalSplitMessages)
        {
            currentSplit = 0;
            totalSplitMessages = 0;

            if ((_sourceData == null) || (_sourceData.attributes  == null))
            {
                return false;
            }
            else
            {
                currentSplit = EB.Dot.Integer(ChatModelBase.ChatBaseConfig.MessageCurrentSplitTag, _sourceData.attributes, 0);
                totalSplitMessages = EB.Dot.Integer(ChatModelBase.ChatBaseConfig.MessageLastSplitTag, _sourceData.attributes, 0);
                return (totalSplitMessages > 0);
            }
        }

        /// <summary>
        /// Gets the alliance tag for the alliance.
        /// </summary>
        public virtual string GetAllianceTag()
        {
            // Activity feed items and items without attributes get no tag.
            if (_sourceData == null || _sourceData.attributes  == null || _sourceData.activityfeed == true)
            {
                return string.Empty;
            }
            else
            {
                return FormatTag(EB.Dot.String(Config.ChatAttributeAllianceTag, _sourceData.attributes, string.Empty));
            }
        }

        public virtual string FormatTag(string tag)
        {
            if (!string.IsNullOrEmpty(tag))
            {
                // With the default TagFormat, a tag "ABC" becomes "[ABC]".
                return string.Format(Config.TagFormat, tag);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the localized elapsed time, starting with either day, hour, minute, or second, and no further. 
        /// For example, if an elapsed time indicates a whole day, and a fraction of an hour, the result will be "1 Day" and the fraction of an hour will be ignored. 
        /// This function pulls away from raw format stings, because languages have different orders.
        /// </summary>
        /// <param name="useAbbreviated">If true, uses abbreviated units of time like "d" instead of "days," and "min" instead of "minutes."</param>
        /// <param name="useAgo">If true, appends the string "ago" to the timestamp</param>
        public virtual string GetLocalizedElapsedTimeInLargestUnits(bool useAbbreviated = false, bool useAgo = true)
        {
            if (_sourceData == null)
            {
                return string.Empty;
            }

            int now = EB.Time.Now;
            // Both values are in seconds; a future timestamp gives a negative value, which the
            // next check treats as "now".
            int elapsedSeconds = now - _sourceData.ts;

            // Two seconds or less returns the localized "now", without the "ago" wrapper and
            // without using either flag.
            if (elapsedSeconds <= 2)
            {
                return EB.Localizer.GetString("ID_FUSE_CHAT_NOW");
            }

            int minutesInSeconds = 60;
            int hoursInSeconds = minutesInSeconds * 60;
            int daysInSeconds = hoursInSeconds * 24;

            string localizedTime = string.Empty;

            // Only the largest non-zero unit is used. For example, 90000 seconds gives 1 day and
            // the remaining hour is dropped.
            int days = elapsedSeconds / daysInSeconds;
            if (useAbbreviated == true)
            {
                if (days > 0)
                {
                    localizedTime = EB.Localizer.Format("ID_FUSE_CHAT_TIMESTAMP_ABBREV_DAYS_FORMAT", days);
                }
            }
            else
            {
                // The full form picks a singular or plural key, while the abbreviated form uses a
                // single key for any count.
                if (days > 1)
                {
                    localizedTime = EB.Localizer.Format("ID_SPARX_LOCALIZER_FORMAT_DURATION_DAYS", days);
                }
                else if (days == 1)
                {
                    localizedTime = EB.Localizer.Format("ID_SPARX_LOCALIZER_FORMAT_DURATION_DAY", 1);
                }
            }

            // Each later unit is tried only while no larger unit has produced text.
            if (string.IsNullOrEmpty(localizedTime)) // if localizedTime was set, then no need to check
            {
                int hours = elapsedSeconds / hoursInSeconds;
                if (useAbbreviated == true)
                {
                    if (hours > 0)
                    {
                        localizedTime = EB.Localizer.Format("ID_FUSE_CHAT_TIMESTAMP_ABBREV_HOURS_FORMAT", hours);
                    }
                }
                else
                {
                    if (hours > 1)
                    {
                        localizedTime = EB.Localizer.Format("ID_SPARX_LOCALIZER_FORMAT_DURATION_HOURS", hours);
                    }
                    else if (hours == 1)
                    {
                        localizedTime = EB.Localizer.Format("ID_SPARX_LOCALIZER_FORMAT_DURATION_HOUR", 1);
                    }
                }
            }

            if (string.IsNullOrEmpty(localizedTime)) // if localizedTime was set, then no need to check
            {
                int minutes = elapsedSeconds / minutesInSeconds;
                if (useAbbreviated == true)
                {
                    if (minutes > 0)
                    {
                        localizedTime = EB.Localizer.Format("ID_FUSE_CHAT_TIMESTAMP_ABBREV_MINUTES_FORMAT", minutes);
                    }
                }
                else
                {
                    if (minutes > 1)
                    {
                        localizedTime = EB.Localizer.Format("ID_SPARX_LOCALIZER_FORMAT_DURATION_MINUTES", minutes);
                    }
                    else if (minutes == 1)
                    {
                        localizedTime = EB.Localizer.Format("ID_SPARX_LOCALIZER_FORMAT_DURATION_MINUTE", 1);
                    }
                }
            }

            if (string.IsNullOrEmpty(localizedTime)) // if localizedTime was set, then no need to check
            {
                // Seconds are the fallback, so this is always reached with a value from 3 to 59.
                if (useAbbreviated == true)
                {
                    localizedTime = EB.Localizer.Format("ID_FUSE_CHAT_TIMESTAMP_ABBREV_SECONDS_FORMAT", elapsedSeconds);
                }
                else
                {
                    if (elapsedSeconds > 1)
                    {
                        localizedTime = EB.Localizer.Format("ID_SPARX_LOCALIZER_FORMAT_DURATION_SECONDS", elapsedSeconds);
                    }
                    else
                    {
                        localizedTime = EB.Localizer.Format("ID_SPARX_LOCALIZER_FORMAT_DURATION_SECOND", 1);
                    }
                }
            }

            // The unit text is wrapped by another localized format, so word order stays under each
            // language's control.
            if (useAgo == true)
            {
                return EB.Localizer.Format("ID_FUSE_CHAT_TS", localizedTime);
            }
            else
            {
                return localizedTime;
            }
        }
    }
}
