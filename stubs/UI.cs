// Stand-in for Unity's UI components: only the members that the scripts use. Nothing is drawn.
using System;

namespace UnityEngine.UI {
	public class Image : Component {
		float fill = 1;

		/// <summary>Clamped to 0..1, as Unity clamps it.</summary>
		public float fillAmount { get { return fill; } set { fill = Math.Clamp (value, 0f, 1f); } }
	}

	public class Button : Component {
		public bool interactable = true;
	}

	public class Text : Component { }
}
