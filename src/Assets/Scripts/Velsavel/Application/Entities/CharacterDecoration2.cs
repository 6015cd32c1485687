/*
 * Element subclass with no behaviour of its own beyond the base class.
 */
using UnityEngine;

namespace Velsavel.Application.Entities
{
	public class CharacterDecoration2 : Element
	{
		protected override void OnCreate()
		{
			base.OnCreate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
