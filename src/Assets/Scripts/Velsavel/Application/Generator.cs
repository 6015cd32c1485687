/*
 * Drives the generator components attached to its child transforms. It resets them all on certain
 * state entries. On each menu or game update it calls Create on every child repeatedly until no
 * child reports State() true, that is, until every active component has generated far enough ahead
 * of the camera.
 */
using Velsavel.Application.Generators;
using System;
using UnityEngine;
namespace Velsavel.Application
{
	public class Generator : Entities.Entity
	{
		[Serializable]
		public struct Components
		{
			public Plate plate;
		}

		[Header("Generator refrences")]
		public Components components;

		[Header("Generator settings")]
		public float distance;

		public virtual void OnMenu()
		{
			// Components are reset when entering the menu from GAME, FINISH, NONE or PROMOTION.
			// OnGame below resets them when coming from MENU, FINISH or REVIVE.
			switch (controller.previous)
			{
			case Controller.State.GAME:
			case Controller.State.FINISH:
			case Controller.State.NONE:
			case Controller.State.PROMOTION:
				Reset();
				break;
			}
		}

		public virtual void OnGame()
		{
			switch (controller.previous)
			{
			case Controller.State.MENU:
			case Controller.State.FINISH:
			case Controller.State.REVIVE:
				Reset();
				break;
			}
		}

		public virtual void Reset()
		{
			// Every child transform needs a Generators.Components; GetComponent otherwise returns
			// null and the Reset call throws.
			foreach (Transform item in transform)
			{
				item.GetComponent<Generators.Components>().Reset();
			}
		}

		public virtual void UpdateMenu()
		{
			UpdateComponents();
		}

		public virtual void UpdateGame()
		{
			UpdateComponents();
		}

		/// <summary>
		/// Passes repeat until one full pass finds no child with State() true. Create runs on every
		/// child in each pass, so an active component whose Create never moves position.z forward
		/// keeps this loop from ending.
		/// </summary>
		public virtual void UpdateComponents()
		{
			bool done = false;
			while (!done)
			{
				done = true;
				for (int i = 0; i < transform.childCount; i++)
				{
					Generators.Components component = transform.GetChild(i).GetComponent<Generators.Components>();
					component.Create();
					if (component.State())
					{
						done = false;
					}
				}
			}
		}
	}
}
