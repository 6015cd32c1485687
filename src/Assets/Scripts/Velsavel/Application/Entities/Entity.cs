/*
 * Node that carries the Controller reference used by the entities to reach game state.
 */
using UnityEngine;

namespace Velsavel.Application.Entities
{
	public class Entity : Node
	{
		[Header("Entity references")]
		public Controller controller;
	}
}
