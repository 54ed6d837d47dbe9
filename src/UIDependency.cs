/// <summary>
/// A piece of UI that gets ready some time after it is made; a screen waits for its dependencies
/// before it lays itself out.
/// </summary>
public interface UIDependency
{
    bool IsReady();

    EB.Action onReadyCallback { get; set; }

    EB.Action onDeactivateCallback { get; set; }
}
