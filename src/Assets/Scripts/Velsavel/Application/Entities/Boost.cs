/*
 * A boost element whose create and destroy hooks only call the base Element.
 */
namespace Velsavel.Application.Entities {
	public class Boost : Velsavel.Application.Entities.Element {
		protected override void OnCreate() {
			base.OnCreate();
		}

		protected override void OnDestroy() {
			base.OnDestroy();
		}
	}
}
