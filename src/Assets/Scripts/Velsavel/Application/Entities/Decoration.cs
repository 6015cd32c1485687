/*
 * Scenery piece parented under the environment, with its child node lifted by a random height and
 * textured by the current colour index.
 */
using UnityEngine;

namespace Velsavel.Application.Entities
{
	public class Decoration : Element
	{
		[Header("Decoration references")]
		public Node element;
		public MeshRenderer meshRender;

		protected override void OnCreate()
		{
			base.OnCreate();

			Node_Misc.SetParent(this, controller.environment.parent, false);

			// The upper bound is a random 0.05 to 0.07 when Math.Probably(30.0) is true, otherwise
			// 0.02, and the result is scaled by 400; for example a bound of 0.02 gives d from -4
			// to 8.
			float d = Math.Random(-0.01, Math.Probably(30.0) ? Math.Random(0.05, 0.07) : 0.02) * 400.0f;
			Node_Position.SetPosition(element.Create(true), 0.0, d, 0.0);

			UpdateTexture();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		protected virtual void UpdateTexture()
		{
			// For example, colorIndex 2 loads "Plates/4003".
			int id = 4001 + controller.counter.values.colorIndex;
			string path = "Plates/" + id;
			Texture texture = Resources.Load(path, typeof(Texture)) as Texture;
			meshRender.material.mainTexture = texture;
		}
	}
}
