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
			int num = Math.Random(0, 50);
			for (int result = 0; result < coins.Length; result++)
			{
				if (Math.Probably(num))
				{
					coins[result].Create(true);
				}
				else
				{
					coins[result].Destroy(true);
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
			int index = 2002 + controller.counter.values.colorIndex;
			string name = "Plates/" + index;
			Texture mainTexture = (Texture)Resources.Load(name, typeof(Texture));
			meshRender.material.mainTexture = mainTexture;
		}
	}
}
