/// <summary>
/// One screen's part of an online session: its own message handlers, what it does each tick
/// (Enter), and its answers to the session's events and to the host's commands.
/// </summary>
public abstract class SessionComponent
{
	protected readonly MessageRouter MessageRouter = new MessageRouter();

	protected abstract NetworkClient Client { get; }

	public void Attach()
	{
		RegisterHandlers();
	}

	public bool Dispatch(HandlerId id)
	{
		return MessageRouter.Dispatch(id);
	}

	protected virtual void RegisterHandlers()
	{
	}

	public virtual void Initialize()
	{
	}

	public virtual void Enter()
	{
	}

	public virtual void Cleanup()
	{
	}

	public virtual void ShowPlayerProfile(int playerID)
	{
	}

	public virtual void HandlePeerUpdate(PeerInfo peer)
	{
	}

	public virtual bool HandleMenuAction(ComponentKind command)
	{
		return false;
	}

	public virtual void PauseGame()
	{
	}

	public virtual void OnPlayerDisconnected(PeerInfo peer)
	{
	}
}
