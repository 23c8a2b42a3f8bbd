/*
 * Holds a static list of callbacks for each event type. DispatchEvent calls them in the order they
 * were added, and a listener can be removed at any time.
 */
using System;
using System.Collections.Generic;

namespace Core.Events
{
	public enum AppEventType
	{
		ENTER_NEXT_LEVEL,
		GAME_WIN
	}

	public class AppEvent
	{
		public AppEventType Type { get; private set; }

		public AppEvent(AppEventType type)
		{
			Type = type;
		}
	}

	public static class EventDispatcher
	{
		/// <summary>
		/// The lists are created on first add and are never removed, even when they become empty.
		/// </summary>
		private static readonly Dictionary<AppEventType, List<Action<AppEvent>>> listeners = new Dictionary<AppEventType, List<Action<AppEvent>>>();

		public static void AddEventListener(AppEventType type, Action<AppEvent> listener)
		{
			if (!listeners.ContainsKey(type))
			{
				listeners[type] = new List<Action<AppEvent>>();
			}
			// Duplicates are not checked, so a listener added twice is called twice for each
			// event.
			listeners[type].Add(listener);
		}

		public static void RemoveEventListener(AppEventType type, Action<AppEvent> listener)
		{
			if (listeners.ContainsKey(type))
			{
				// An unknown type or an absent listener is ignored; List.Remove drops only the
				// first match.
				listeners[type].Remove(listener);
			}
		}

		public static void DispatchEvent(AppEvent evt)
		{
			if (!listeners.ContainsKey(evt.Type))
			{
				return;
			}
			// A copy, so a listener may remove itself while the event is handed out.
			foreach (var listener in listeners[evt.Type].ToArray())
			{
				listener(evt);
			}
		}
	}
}
