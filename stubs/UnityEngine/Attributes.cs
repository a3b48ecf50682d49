// Stand-in for the UnityEngine attributes the game puts on its scripts: the editor menu entry,
// running in edit mode, and a component its script needs beside it.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		public readonly string componentMenu;
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	// AddComponent of the script adds the required component first when the GameObject lacks it.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
