// Stand-in for Unity's inspector and component attributes (plain markers, no editor).
using System;

namespace UnityEngine
{
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public class ContextMenu : Attribute
	{
		public readonly string menuItem;

		public ContextMenu(string itemName)
		{
			menuItem = itemName;
		}
	}

	/// <summary>Marks a private field that Instantiate copies, as Unity serializes it.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
