/*
 * Sets its texture on each creation from "Plates/" plus 2002 plus the counter's colorIndex, and
 * keeps a Node reference named element for other code.
 */
using Velsavel;
using UnityEngine;
namespace Velsavel.Application.Entities
{
	public class Trampoline : Element
	{
		[Header("Trampoline references")]
		public Node element;

		protected override void OnCreate()
		{
			base.OnCreate();
			UpdateTexture();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		protected virtual void UpdateTexture()
		{
			int index = 2002 + controller.counter.values.colorIndex;
			Node_Misc.SetTexture(this, "Plates/" + index);
		}
	}
}
