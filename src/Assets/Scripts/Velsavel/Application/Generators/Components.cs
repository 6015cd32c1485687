/*
 * Base class for the generator's parts. position is cleared by Reset and left for subclasses to
 * advance in Create. State() tells the generator whether an active part still lies less than
 * distance ahead of the camera.
 */
using UnityEngine;
namespace Velsavel.Application.Generators
{
	public class Components : MonoBehaviour
	{
		[Header("Component references")]
		public Controller controller;

		[Header("Component settings")]
		public bool active;

		public Vector3 position;

		public virtual void Reset()
		{
			position.x = 0f;
			position.y = 0f;
			position.z = 0f;
		}

		public virtual void Create()
		{
		}

		/// <summary>
		/// The camera's z is taken relative to the environment parent. For example, camera z 100
		/// and parent z 40 give 60. A position.z of 80 is then 20 ahead, which is under a distance
		/// of 50, so the result stays true while active.
		/// </summary>
		public virtual bool State()
		{
			return active && position.z - (controller.cameras.main.transform.position.z - controller.environment.parent.transform.position.z) < controller.generator.distance;
		}

		public virtual Vector3 GetPosition()
		{
			return position;
		}
	}
}
