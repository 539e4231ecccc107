// Stand-in for Unity UI's Text, Image and Button (headless: values only, press a button with onClick.Invoke()).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		Image targetImage;
		[NonSerialized] ButtonClickedEvent clicked = new ButtonClickedEvent();

		/// <summary>The Image on the same GameObject unless set.</summary>
		public Image image
		{
			get {
				if (targetImage == null)
					targetImage = GetComponent<Image>();
				return targetImage;
			}
			set { targetImage = value; }
		}

		public ButtonClickedEvent onClick { get { return clicked; } }

		public class ButtonClickedEvent : UnityEvent
		{
		}
	}
}
