/// <summary>
/// Session component whose network client is always the lobby controller's client.
/// </summary>
public abstract class GameplayControllerBase : SessionComponent
{
    protected override NetworkClient Client => NetworkLobbyController.Instance.GetClient();

    protected GameplayControllerBase()
    {
    }
}
