// Stand-in for the UVChainLightning effect: a renderer's effect, so it only keeps the transform it was started on.
using UnityEngine;

public class UVChainLightning : MonoBehaviour {
	public Transform target;

	public void StartLight(Transform target) {
		this.target = target;
	}
}
