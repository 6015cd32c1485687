/*
 * Collectible that bobs in place; Character plays its coin sound and destroys it on pickup.
 */
using UnityEngine;
using Velsavel.Audio;
using DG.Tweening;

namespace Velsavel.Application.Entities
{
	public class Coin : Element
	{
		[System.Serializable]
		public struct AudioSources
		{
			public AudioSource coin;
		}

		[Header("Audio sources references")]
		public AudioSources audioSources;

		protected override void OnCreate()
		{
			base.OnCreate();

			// Moves up 0.4 over 0.5 and back down 0.4 over 0.5, looping, so each cycle ends at the
			// starting height.
			this.Spawn(this.Sequence(Tweener_Move.MoveBy(this, 0.5, 0.0, 0.4, 0.0).SetEase(Ease.InOutSine), Tweener_Move.MoveBy(this, 0.5, 0.0, -0.4, 0.0).SetEase(Ease.InOutSine), Tweener_Misc.Loops(this)));
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
