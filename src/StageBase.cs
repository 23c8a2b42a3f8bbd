using Core.Events;
using UnityEngine;

namespace Escape.Core
{
	/// <summary>
	/// The level's root script; a solved level calls Win, which tells the game screen.
	/// </summary>
	public class StageBase : MonoBehaviour
	{
		public static StageBase Instance { get; private set; }

		protected virtual void Awake()
		{
			Instance = this;
		}

		public virtual void Win()
		{
			EventDispatcher.DispatchEvent(new AppEvent(AppEventType.GAME_WIN));
		}
	}
}
