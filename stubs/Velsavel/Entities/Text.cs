// Stand-in for the maker's Velsavel.Entities.Text: writes into the UI text of its object.
using System.Collections;
using System.Collections.Generic;

namespace Velsavel.Entities {
	public class Text : Node {
		public void SetText(string text) {
			GetComponent<UnityEngine.UI.Text>().text = text;
		}

		// A number, a string, or a list of them shown side by side.
		public void SetData(object data) {
			if (data is IEnumerable values && !(data is string)) {
				List<string> parts = new List<string>();
				foreach (object value in values) {
					parts.Add(value.ToString());
				}
				SetText(string.Join(" ", parts));
			}
			else {
				SetText(data.ToString());
			}
		}

		public string GetText() {
			return GetComponent<UnityEngine.UI.Text>().text;
		}
	}
}
