/*
 * Builds a slope segment placed under the environment's parent node, with a "Plates/" texture
 * loaded straight into its mesh material. On creation each coin is kept or destroyed at random.
 * Speed is only stored and returned.
 */
using Velsavel;
using System;
using UnityEngine;
namespace Velsavel.Application.Entities
{
	public class Slope : Element
	{
		public MeshRenderer meshRender;

		public float leng;

		protected double speed;

		public Coin[] coins;

		protected override void OnCreate()
		{
			base.OnCreate();
			Node_Misc.SetParent(this, controller.environment.parent, false);
			UpdateTexture();
			// The chance is drawn once per slope, not per coin. Each coin then gets its own
			// Math.Probably test against that shared value.
			int chance = Math.Random(0, 50);
			for (int i = 0; i < coins.Length; i++)
			{
				if (Math.Probably(chance))
				{
					coins[i].Create(true);
				}
				else
				{
					coins[i].Destroy(true);
				}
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
			// Resources.Load returns null when no texture exists at the path, and the material
			// then ends up with no main texture.
			int index = 2002 + controller.counter.values.colorIndex;
			string path = "Plates/" + index;
			Texture mainTexture = (Texture)Resources.Load(path, typeof(Texture));
			meshRender.material.mainTexture = mainTexture;
		}
	}
}
