using System;
using System.Collections.Generic;

/// <summary>
/// Maps message ids to their handlers. A session has one, and so has each of its components.
/// </summary>
public class MessageRouter
{
	private readonly Dictionary<HandlerId, Action> handlers = new Dictionary<HandlerId, Action>();

	public void Register(HandlerId id, Action handler)
	{
		handlers[id] = handler;
	}

	/// <summary>
	/// Runs the handler of the id; false when there is none.
	/// </summary>
	public bool Dispatch(HandlerId id)
	{
		if (!handlers.TryGetValue(id, out Action handler))
		{
			return false;
		}
		handler();
		return true;
	}
}
