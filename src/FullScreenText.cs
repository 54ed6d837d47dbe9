using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text across the screen (a celebration, a notice), with a line under it and, when given, an
/// icon and rewards; it shows over the given object for a while, then goes and calls back.
/// </summary>
public class FullScreenText : MonoBehaviour
{
    private const string PrefabPath = "UI/FullScreenText";

    [SerializeField] private UILabel _textLabel;
    [SerializeField] private UILabel _subTextLabel;
    [SerializeField] private UISprite _icon;
    [SerializeField] private GameObject _rewardContainer;
    [SerializeField] private float _duration = 2f;

    private EB.Action _onComplete;

    public static void Show(GameObject parent, string text, string subText, EB.Action onComplete, List<EB.Sparx.RedeemerItem> rewards = null, string spriteName = null)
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
