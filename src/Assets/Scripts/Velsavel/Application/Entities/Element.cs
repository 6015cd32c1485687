/*
 * Base for level pieces that recolour themselves each frame and, during play, remove themselves
 * once they fall far behind the character.
 */
using UnityEngine;

namespace Velsavel.Application.Entities
{
	public class Element : Entity
	{
		protected override void OnCreate()
		{
			base.OnCreate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		protected override void OnBecameInvisible()
		{
		}

		protected override void OnBecameVisible()
		{
		}

		protected virtual void UpdateColor()
		{
			// Copies the colour of `controller.control` on every frame.
			Node_Color.SetColor(this, Node_Color.GetColor(controller.control));
		}

		protected override void Update()
		{
			base.Update();

			UpdateColor();
			switch(controller.state)
			{
				case Controller.State.GAME :
					// Removal happens once the element is more than 150 behind the character; for
					// example a character at z 500 removes an element at 340. Child Nodes are
					// destroyed first.
					if(transform.position.z < controller.character.transform.position.z - 150)
					{
						foreach(Transform child in transform) 
						{
							Node node = child.GetComponent<Node>();
							if(node!=null)
								node.Destroy(true);
						}

						this.Destroy(true);
					}
					break;
			}
		}
	}
}
