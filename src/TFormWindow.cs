using System.Collections;

/// <summary>
/// A window whose look comes from a presentation prefab shown in its "PresentationSCI": it is
/// ready once DoWindowInitialization has built the presentation and called WindowInitialized.
/// </summary>
public class TFormWindow : Window
{
    protected SharedComponentInstance _presentationSCI;

    protected override void SetupWindow()
    {
        CacheReferences();
        base.SetupWindow();
    }

    protected virtual void CacheReferences()
    {
        _presentationSCI = EB.Util.FindComponentUnder<SharedComponentInstance>(gameObject, "PresentationSCI");
    }

    protected override void WindowReady()
    {
        EB.Coroutines.Run(this, DoWindowInitialization());
    }

    protected virtual IEnumerator DoWindowInitialization()
    {
        WindowInitialized();
        yield break;
    }

    protected void WindowInitialized()
    {
        base.WindowReady();
    }
}
