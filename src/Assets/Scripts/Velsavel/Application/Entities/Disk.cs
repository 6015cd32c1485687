/*
 * Disk surface that holds a launch speed and a jump rate for Character to read on contact, and
 * textures itself by disk type and colour index.
 */
using UnityEngine;

namespace Velsavel.Application.Entities
{
	public class Disk : Element
	{
		/// <summary>
		/// Selects the texture prefix: 0 for c, 1 for d, 2 for t.
		/// </summary>
		public int diskType = 0;
		public MeshRenderer meshRender;

		protected double speed;
		public float leng;
		/// <summary>
		/// Multiplies the character's Z velocity into the Y velocity when the character lands on
		/// this disk.
		/// </summary>
		public float jumpRate = 1.0f;

		protected override void OnCreate()
		{
			base.OnCreate();

			Node_Misc.SetParent(this, controller.environment.parent, false);

			UpdateTexture();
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
			// For example, colorIndex 1 with diskType 2 loads "Plates/t2003".
			int id = 2002 + controller.counter.values.colorIndex;
			string path = string.Empty;
			switch(diskType)
			{
				case 0 : path = "Plates/c" + id; break;
				case 1 : path = "Plates/d" + id; break;
				case 2 : path = "Plates/t" + id; break;
			}
			Texture texture = Resources.Load(path, typeof(Texture)) as Texture;
			meshRender.material.mainTexture = texture;
		}
	}
}
