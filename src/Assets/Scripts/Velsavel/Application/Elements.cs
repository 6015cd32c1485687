/*
 * Groups the object pools for level pieces, coins, decorations and effects so they can be cleared,
 * paused or resumed together. Controller.Reset reaches Clear through this object. Each operation
 * calls the listed pools one by one in the same order.
 */
namespace Velsavel.Application {
	public class Elements : UnityEngine.MonoBehaviour {
		[UnityEngine.Header("Elements references")]
		public Pool decoration1;
		public Pool decoration2;
		public Pool decoration3;
		public Pool plate;
		public Pool boost;
		public Pool coin;
		public Pool characterDecoration1;
		public Pool characterDecoration2;
		public Pool characterDecoration3;
		public Pool currency;
		public Pool wheelParticle;
		public Pool finishPlate;
		public Pool tunnels;
		public Pool thinSlope;
		public Pool thinSlopeS;
		public Pool begin;
		public Pool diskCircle;
		public Pool diskDiamond;
		public Pool diskTriangle;
		public Pool roller;
		
		/// <summary>
		/// Clears each pool listed below. The currency pool is not among them, here or in Pause and
		/// Resume.
		/// </summary>
		public virtual void Clear() {
			this.decoration1.Clear();
			this.decoration2.Clear();
			this.decoration3.Clear();
			this.plate.Clear();
			this.boost.Clear();
			this.coin.Clear();
			this.characterDecoration1.Clear();
			this.characterDecoration2.Clear();
			this.characterDecoration3.Clear();
			this.wheelParticle.Clear();
			this.finishPlate.Clear();
			this.tunnels.Clear();
			this.thinSlope.Clear();
			this.thinSlopeS.Clear();
			this.begin.Clear();
			this.diskCircle.Clear();
			this.diskDiamond.Clear();
			this.diskTriangle.Clear();
			this.roller.Clear();
		}	
		
		/// <summary>
		/// Pauses the same pools, in the same order, as Clear; Resume below mirrors this list.
		/// </summary>
		public virtual void Pause() {
			this.decoration1.Pause();
			this.decoration2.Pause();
			this.decoration3.Pause();
			this.plate.Pause();
			this.boost.Pause();
			this.coin.Pause();
			this.characterDecoration1.Pause();
			this.characterDecoration2.Pause();
			this.characterDecoration3.Pause();
			this.wheelParticle.Pause();
			this.finishPlate.Pause();
			this.tunnels.Pause();
			this.thinSlope.Pause();
			this.thinSlopeS.Pause();
			this.begin.Pause();
			this.diskCircle.Pause();
			this.diskDiamond.Pause();
			this.diskTriangle.Pause();
			this.roller.Pause();
		}
		
		public virtual void Resume() {
			this.decoration1.Resume();
			this.decoration2.Resume();
			this.decoration3.Resume();
			this.plate.Resume();
			this.boost.Resume();
			this.coin.Resume();
			this.characterDecoration1.Resume();
			this.characterDecoration2.Resume();
			this.characterDecoration3.Resume();
			this.wheelParticle.Resume();
			this.finishPlate.Resume();
			this.tunnels.Resume();
			this.thinSlope.Resume();
			this.thinSlopeS.Resume();
			this.begin.Resume();
			this.diskCircle.Resume();
			this.diskDiamond.Resume();
			this.diskTriangle.Resume();
			this.roller.Resume();
		}
	}
}
