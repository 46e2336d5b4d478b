/*
 * Base for full screens; Back is an empty hook that subclasses can override.
 */
using UnityEngine;
namespace Games.UI {
	public class Screen : BaseUI {
		public virtual void Back()
		{
		}
	}
}
