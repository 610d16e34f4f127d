// Plain stand-in for the UnionAssets.FLE event library the Google Play plugin's connection uses:
// string-keyed listeners, with or without a CEvent argument.
using System;
using System.Collections.Generic;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object data;

		public CEvent(object data)
		{
			this.data = data;
		}
	}

	public class EventDispatcher
	{
		readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

		public void addEventListener(string eventName, Action handler)
		{
			Add(eventName, handler);
		}

		public void addEventListener(string eventName, Action<CEvent> handler)
		{
			Add(eventName, handler);
		}

		public void removeEventListener(string eventName, Action handler)
		{
			Remove(eventName, handler);
		}

		public void removeEventListener(string eventName, Action<CEvent> handler)
		{
			Remove(eventName, handler);
		}

		// Calls every listener of the event in the order they were added.
		public void dispatch(string eventName, object data = null)
		{
			List<Delegate> list;
			if (!listeners.TryGetValue(eventName, out list))
				return;
			CEvent e = new CEvent(data);
			foreach (Delegate handler in list.ToArray())
			{
				if (handler is Action plain)
					plain();
				else
					((Action<CEvent>)handler)(e);
			}
		}

		void Add(string eventName, Delegate handler)
		{
			List<Delegate> list;
			if (!listeners.TryGetValue(eventName, out list))
				listeners[eventName] = list = new List<Delegate>();
			list.Add(handler);
		}

		void Remove(string eventName, Delegate handler)
		{
			List<Delegate> list;
			if (listeners.TryGetValue(eventName, out list))
				list.Remove(handler);
		}
	}
}
