using System.Collections.Generic;

/// <summary>
/// A list of handlers that Invoke calls in the order they subscribed.
/// </summary>
public class EventInfo {
	List<System.Action> handlers = new List<System.Action>();

	public void Subscribe(System.Action handler) {
		handlers.Add(handler);
	}

	public void Invoke() {
		foreach (System.Action handler in handlers.ToArray())
			handler();
	}
}

public class EventInfo<T> {
	List<System.Action<T>> handlers = new List<System.Action<T>>();

	public void Subscribe(System.Action<T> handler) {
		handlers.Add(handler);
	}

	public void Invoke(T value) {
		foreach (System.Action<T> handler in handlers.ToArray())
			handler(value);
	}
}
