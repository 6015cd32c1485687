/*
 * Shows one sprite picked at random from its sprites list whenever SetSprite is called. Creation
 * and destruction only defer to the base class.
 */
using Velsavel;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Velsavel.Application.Entities
{
	public class WheelParticle : Entity
	{
		[Header("WheelParticle sprites")]
		public List<Sprite> sprites;

		protected override void OnCreate()
		{
			base.OnCreate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		public virtual void SetSprite()
		{
			Node_Misc.SetSprite(this, List_Random.Random(sprites));
		}
	}
}
