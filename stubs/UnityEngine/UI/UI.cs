// A stand-in of the Unity engine: the UI text and button that the menu uses.
using System;

namespace UnityEngine.UI
{
	public sealed class Text : Component
	{
		public string text = "";
	}

	/// <summary>The host wires each button to its handler, as a scene does.</summary>
	public sealed class Button : Component
	{
		public sealed class ButtonClickedEvent
		{
			Action listeners;
			public void AddListener(Action call) { listeners += call; }
			public void Invoke() { if (listeners != null) listeners(); }
		}

		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
