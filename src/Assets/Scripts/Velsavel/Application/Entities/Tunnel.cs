/*
 * Builds a tunnel segment. Its top and road renderers are textured from the current colorIndex. On
 * creation a random danger score, raised with the level, decides whether none, one or both of the
 * left and right side objects are active and where they sit. Speed is only stored.
 */
using Velsavel;
using System;
using UnityEngine;
namespace Velsavel.Application.Entities
{
	public class Tunnel : Element
	{
		public MeshRenderer topRender;
		public MeshRenderer dangerRender;
		public MeshRenderer roadRender;

		public GameObject left;

		public GameObject right;

		public float leng;

		protected double speed;

		protected override void OnCreate()
		{
			base.OnCreate();
			Node_Misc.SetParent(this, controller.environment.parent, false);
			UpdateTexture();
			// danger is Math.Random(0, 50) plus min(level × 3, 50), and it is forced to 0 for
			// levels 3 and below, so those levels take the branch that deactivates both sides. For
			// example, level 10 adds 30, and a draw of 20 gives 50, which falls in the single-side
			// branch. From level 17 the bonus reaches its cap of 50.
			int danger = Math.Random(0, 50);
			danger += Math.Min(controller.counter.values.level * 3, 50);
			if (controller.counter.values.level <= 3)
			{
				danger = 0;
			}
			// Both sides are placed. The coin flip picks which side goes first, at offset
			// Random(5, 20) − 5 with y = −15 − offset and z = offset. The other side reuses that
			// vector and shifts a further 25 + Random(0, 10) down and forward. For example, first
			// offset 5 gives (x, −20, 5), and a second offset of 30 gives (x, −50, 35). Each side
			// keeps its own x.
			if (danger > 85)
			{
				left.SetActive(true);
				right.SetActive(true);
				if (Math.Probably(50))
				{
					int offset = Math.Random(5, 20) - 5;
					Vector3 localPosition = new Vector3(right.transform.localPosition.x, -15 - offset, offset);
					right.transform.localPosition = localPosition;
					offset = Math.Random(0, 10) + 25;
					localPosition.x = left.transform.localPosition.x;
					localPosition.y -= offset;
					localPosition.z += offset;
					left.transform.localPosition = localPosition;
				}
				else
				{
					int offset = Math.Random(5, 20) - 5;
					Vector3 localPosition = new Vector3(left.transform.localPosition.x, -15 - offset, offset);
					left.transform.localPosition = localPosition;
					offset = Math.Random(0, 10) + 25;
					localPosition.x = right.transform.localPosition.x;
					localPosition.y -= offset;
					localPosition.z += offset;
					right.transform.localPosition = localPosition;
				}
			}
			else if (danger > 45)
			{
				if (Math.Probably(50))
				{
					left.SetActive(true);
					right.SetActive(false);
					int offset = Math.Random(10, 40);
					Vector3 localPosition = new Vector3(left.transform.localPosition.x, -15 - offset, offset);
					left.transform.localPosition = localPosition;
				}
				else
				{
					left.SetActive(false);
					right.SetActive(true);
					int offset = Math.Random(10, 40);
					Vector3 localPosition = new Vector3(right.transform.localPosition.x, -15 - offset, offset);
					right.transform.localPosition = localPosition;
				}
			}
			else
			{
				left.SetActive(false);
				right.SetActive(false);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		public virtual void SetSpeed(double speed)
		{
			this.speed = speed;
		}

		public virtual double GetSpeed()
		{
			return speed;
		}

		protected virtual void UpdateTexture()
		{
			// Only topRender and roadRender receive the texture; dangerRender's material is left
			// as it is.
			int index = 2002 + controller.counter.values.colorIndex;
			string path = "Plates/" + index;
			Texture mainTexture = (Texture)Resources.Load(path, typeof(Texture));
			topRender.material.mainTexture = mainTexture;
			roadRender.material.mainTexture = mainTexture;
		}
	}
}
