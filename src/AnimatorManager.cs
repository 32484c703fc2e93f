using UnityEngine;

/// <summary>
/// Sits on the animator states of interfaces and popups and reports each state that finishes, so
/// loaders can wait for a show or hide animation.
/// </summary>
public class AnimatorManager : StateMachineBehaviour {

	public delegate void DoneAnimation(AnimatorStateInfo stateInfo);
	public static event DoneAnimation onDoneAnimation;

	public static void TriggerDoneAnimationEvent(AnimatorStateInfo stateInfo) {
		if (onDoneAnimation != null) {
			onDoneAnimation(stateInfo);
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		TriggerDoneAnimationEvent(stateInfo);
	}
}
