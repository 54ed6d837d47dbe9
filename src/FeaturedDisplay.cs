using System.Collections.Generic;
using EB.Sparx;
using UnityEngine;

/// <summary>
/// The item a popup features, shown large: the art of the first item it is given (a hero's art is
/// named by the hero).
/// </summary>
public class FeaturedDisplay : MonoBehaviour
{
    [SerializeField] private UISprite _art;

    public void SetData(List<RedeemerItem> items, EB.Action onComplete)
    {
        _art.spriteName = items[0].Data;
        FuseUtil.SafeInvoke(onComplete);
    }
}

/// <summary>
/// A shared component instance showing a featured display.
/// </summary>
[System.Serializable]
public class FeaturedDisplaySharmedComponent : SharedComponentReference<FeaturedDisplay>
{
}
