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
			int num = Math.Random(0, 50);
			num += Math.Min(controller.counter.values.level * 3, 50);
			if (controller.counter.values.level <= 3)
			{
				num = 0;
			}
			if (num > 85)
			{
				left.SetActive(true);
				right.SetActive(true);
				if (Math.Probably(50))
				{
					int num2 = Math.Random(5, 20) - 5;
					Vector3 localPosition = new Vector3(right.transform.localPosition.x, -15 - num2, num2);
					right.transform.localPosition = localPosition;
					num2 = Math.Random(0, 10) + 25;
					localPosition.x = left.transform.localPosition.x;
					localPosition.y -= num2;
					localPosition.z += num2;
					left.transform.localPosition = localPosition;
				}
				else
				{
					int num2 = Math.Random(5, 20) - 5;
					Vector3 localPosition = new Vector3(left.transform.localPosition.x, -15 - num2, num2);
					left.transform.localPosition = localPosition;
					num2 = Math.Random(0, 10) + 25;
					localPosition.x = right.transform.localPosition.x;
					localPosition.y -= num2;
					localPosition.z += num2;
					right.transform.localPosition = localPosition;
				}
			}
			else if (num > 45)
			{
				if (Math.Probably(50))
				{
					left.SetActive(true);
					right.SetActive(false);
					int num2 = Math.Random(10, 40);
					Vector3 localPosition = new Vector3(left.transform.localPosition.x, -15 - num2, num2);
					left.transform.localPosition = localPosition;
				}
				else
				{
					left.SetActive(false);
					right.SetActive(true);
					int num2 = Math.Random(10, 40);
					Vector3 localPosition = new Vector3(right.transform.localPosition.x, -15 - num2, num2);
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
			int index = 2002 + controller.counter.values.colorIndex;
			string name = "Plates/" + index;
			Texture mainTexture = (Texture)Resources.Load(name, typeof(Texture));
			topRender.material.mainTexture = mainTexture;
			roadRender.material.mainTexture = mainTexture;
		}
	}
}
