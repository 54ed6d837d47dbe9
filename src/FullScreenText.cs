using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text across the screen (a celebration, a notice), with a line under it and, when given, an
/// icon, rewards and an action button; it shows over the given object for a while, then goes and
/// calls back.
/// </summary>
public class FullScreenText : MonoBehaviour
{
    private const string PrefabPath = "UI/FullScreenText";

    [SerializeField] private UILabel _textLabel;
    [SerializeField] private UILabel _subTextLabel;
    [SerializeField] private UISprite _icon;
    [SerializeField] private GameObject _rewardContainer;
    [SerializeField] private BasicInputHandler _actionButton;
    [SerializeField] private float _duration = 2f;

    private EB.Action _onComplete;

    public static FullScreenText Show(GameObject parent, string text, string subText, EB.Action onComplete, List<EB.Sparx.RedeemerItem> rewards = null, string spriteName = null)
    {
        FullScreenText fullScreenText = NGUITools.AddChild(parent, Resources.Load<GameObject>(PrefabPath)).GetComponent<FullScreenText>();
        FuseUtil.SafeSetText(fullScreenText._textLabel, text);
        FuseUtil.SafeSetText(fullScreenText._subTextLabel, subText);
        fullScreenText._icon.gameObject.SetActive(!string.IsNullOrEmpty(spriteName));
        fullScreenText._icon.spriteName = spriteName;
        if (rewards != null)
        {
            foreach (EB.Sparx.RedeemerItem reward in rewards)
            {
                RedeemerDisplay.Add(fullScreenText._rewardContainer, reward, reward.Quantity);
            }
        }
        fullScreenText._onComplete = onComplete;
        return fullScreenText;
    }

    /// <summary>
    /// Shows the text as Show does, with a button under it: a touch on the button ends the text
    /// at once, calling onAction instead of onComplete.
    /// </summary>
    public static void ShowWithActionButton(GameObject parent, string text, string subText, string buttonText, List<EB.Sparx.RedeemerItem> rewards, string spriteName, EB.Action onAction, EB.Action onComplete)
    {
        FullScreenText fullScreenText = Show(parent, text, subText, onComplete, rewards, spriteName);
        fullScreenText._actionButton.gameObject.SetActive(true);
        FuseUtil.SafeSetText(EB.Util.FindComponent<UILabel>(fullScreenText._actionButton.gameObject), buttonText);
        fullScreenText._actionButton.SetOnClickEvent(() =>
        {
            fullScreenText._onComplete = onAction;
            fullScreenText._duration = 0f;
        });
    }

    void Update()
    {
        _duration -= Time.deltaTime;
        if (_duration <= 0f)
        {
            enabled = false;
            Destroy(gameObject);
            _onComplete.SafeInvoke();
        }
    }
}
