/*
 * Component whose PlayAnimation method takes an animation name and does nothing.
 */
using UnityEngine;

public class ChipAnimationEvent : MonoBehaviour {

	void PlayAnimation(string name) {
	}
}
