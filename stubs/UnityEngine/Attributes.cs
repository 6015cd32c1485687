// Stand-in for Unity's inspector attributes: Header, Space, HideInInspector, SerializeField.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		public readonly string header;

		public HeaderAttribute(string header) {
			this.header = header;
		}
	}

	/// <summary>
	/// Unity's SpaceAttribute also takes a height; this stub takes no argument.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}
}
