// Stand-in for the maker's Velsavel.Pool: hands out elements made from a template, reusing those that were destroyed.
using System.Collections.Generic;

namespace Velsavel {
	public class Pool : Node {
		public Node template;

		readonly List<Node> elements = new List<Node>();

		public Node Create() {
			Node element = elements.Find(e => !e.states.create);
			if (element == null) {
				element = Instantiate(template);
				element.transform.SetParent(transform, false);
				elements.Add(element);
			}
			return element.Create(true);
		}

		public void Clear() {
			foreach (Node element in GetElements()) {
				element.Destroy(true);
			}
		}

		public void Pause() {
			foreach (Node element in GetElements()) {
				Node_Pause.Pause(element);
			}
		}

		public void Resume() {
			foreach (Node element in GetElements()) {
				Node_Pause.Resume(element);
			}
		}

		public List<Node> GetElements() {
			return elements.FindAll(e => e.states.create);
		}
	}
}
