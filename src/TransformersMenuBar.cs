using UnityEngine;

/// <summary>
/// The game's menu bar, with its navigation buttons; the one in the scene is Instance. It has been
/// opened once it has started.
/// </summary>
public class TransformersMenuBar : MonoBehaviour
{
    public static TransformersMenuBar Instance { get; private set; }

    [SerializeField] private GameObject _navigationButtons;

    public bool HasBeenOpened { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        HasBeenOpened = true;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Shows or hides the navigation buttons; the other flags are taken for the callers' form, as
    /// the buttons have no animation here.
    /// </summary>
    public void ShowHideNavigationButtons(bool show, bool animate, bool immediate)
    {
        FuseUtil.SafeSetActive(_navigationButtons, show);
    }
}
