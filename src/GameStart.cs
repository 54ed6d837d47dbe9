using UnityEngine;

/// <summary>
/// The game's start, on the first scene: it creates the hub with its managers and connects it to
/// the game's server.
/// </summary>
public class GameStart : MonoBehaviour
{
    private EB.Sparx.Hub _hub;

    void Awake()
    {
        _hub = new EB.Sparx.Hub(new EB.Sparx.Config());
    }

    void Start()
    {
        _hub.Connect();
    }

    void OnDestroy()
    {
        _hub.Dispose();
    }
}
