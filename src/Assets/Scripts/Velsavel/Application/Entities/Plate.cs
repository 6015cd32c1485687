/*
 * Builds a track plate. On creation it is parented under the environment's parent node and its
 * child trampoline and boost elements are destroyed. It is then textured from the current
 * colorIndex. Two box colliders can be stretched to cover several segments, and speed and index
 * are stored for other code through accessors.
 */
using Velsavel;
using UnityEngine;
namespace Velsavel.Application.Entities
{
	public class Plate : Element
	{
		[Header("Plate references")]
		public Trampoline trampoline;

		public Boost boost;

		[Header("Plate references")]
		public BoxCollider collider1;

		public BoxCollider collider2;

		protected double speed;

		protected int index;

		protected override void OnCreate()
		{
			// Trampoline and boost are destroyed on every creation, before the texture is set, so
			// a freshly created plate has neither element.
			base.OnCreate();
			Node_Misc.SetParent(this, controller.environment.parent, false);
			trampoline.Destroy(true);
			boost.Destroy(true);
			UpdateTexture();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// Length is count × 15.63 along z, with the center at half of it. For example, count 3
		/// gives size z 46.89 and center z 23.445, for both colliders. Only the y offset differs
		/// between them: -0.8 for collider1 and 0 for collider2.
		/// </summary>
		public virtual void EnableColliders(int count)
		{
			collider1.enabled = true;
			collider2.enabled = true;
			collider1.center = new Vector3(0f, -0.8f, 15.63f * count / 2f);
			collider1.size = new Vector3(6f, 2f, 15.63f * count);
			collider2.center = new Vector3(0f, 0f, 15.63f * count / 2f);
			collider2.size = new Vector3(6f, 2f, 15.63f * count);
		}

		public virtual void DisableColliders()
		{
			collider1.enabled = false;
			collider2.enabled = false;
		}

		public virtual void SetSpeed(double speed)
		{
			this.speed = speed;
		}

		public virtual double GetSpeed()
		{
			return speed;
		}

		public virtual void SetIndex(int index)
		{
			this.index = index;
		}

		public virtual int GetIndex()
		{
			return index;
		}

		/// <summary>
		/// The resource name is 2002 plus colorIndex. For example, colorIndex 4 loads
		/// "Plates/2006", which is applied through Node_Misc.SetTexture.
		/// </summary>
		protected virtual void UpdateTexture()
		{
			int id = 2002 + controller.counter.values.colorIndex;
			Node_Misc.SetTexture(this, "Plates/" + id);
		}

        protected override void Update()
        {
		    base.Update();

			collider1.center = new Vector3(collider1.center.x, collider1.center.y, collider1.center.z);
			collider2.center = new Vector3(collider2.center.x, collider2.center.y, collider2.center.z);
        }
	}
}
