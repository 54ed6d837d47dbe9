using UnityEngine;

/// <summary>
/// Shows one resource (resourceName) in its label as its provider reports it: the amount, and
/// "/max" for a resource with a maximum.
/// </summary>
public class ResourceDisplayWidget : MonoBehaviour
{
    public interface IResourceProvider
    {
        void RegisterResourceChanged(EB.Action<string, long, long> onResourceChanged);
        void UnregisterResourceChanged(EB.Action<string, long, long> onResourceChanged);
        long GetResourceAmount(string type);
        long GetResourceMax(string type);
    }

    public string resourceName;
    public UILabel amountLabel;

    private IResourceProvider _provider;

    /// <summary>
    /// Follows the provider from now on (none when null).
    /// </summary>
    public void SetProvider(IResourceProvider provider)
    {
        if (_provider != null)
        {
            _provider.UnregisterResourceChanged(OnResourceChanged);
        }
        _provider = provider;
        if (provider != null)
        {
            provider.RegisterResourceChanged(OnResourceChanged);
            OnResourceChanged(resourceName, provider.GetResourceAmount(resourceName), provider.GetResourceMax(resourceName));
        }
    }

    private void OnResourceChanged(string name, long amount, long max)
    {
        if (name == resourceName)
        {
            amountLabel.text = max > 0 ? amount + "/" + max : amount.ToString();
        }
    }
}
