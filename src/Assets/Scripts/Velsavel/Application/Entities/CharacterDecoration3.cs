/*
 * Streak piece whose child `element` Character's landing loop positions, scales, moves and then
 * destroys.
 */
using UnityEngine;

namespace Velsavel.Application.Entities
{
	public class CharacterDecoration3 : Element
	{
		[Header("CharacterDecoration3 references")]
		public Node element;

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
