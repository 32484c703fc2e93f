/*
 * Plays the transition shown while interfaces change and announces its two halves through static
 * events. StartInterfaceTransition either plays the outgoing interface's Hide animation or creates
 * a loading prefab and fades it in over timeForTween, and the positive event fires when that
 * finishes. ContinueInterfaceTransition has to follow it: it fades the prefab out, or after an
 * animation goes straight on, then fires the negative event and destroys the prefab. dir,
 * loadingPrefab and useAnimation carry state between the two calls, so starting a second
 * transition before the first ends overwrites them.
 */
using System;
using UnityEngine;

public class LoadingAnimationManager : MonoBehaviour {
	public const LoadingDirection defaultDirection = LoadingDirection.TopToBottom;
	#region MASTER_EVENTS
	/// <summary>
	/// Raised when the first half ends, either the fade-in tween or the Hide animation; the null
	/// check skips invoking an event that has no subscribers.
	/// </summary>
	public static event PositiveTransitionDone onPositiveTransitionDone;
	public static void TriggerPositiveTransitionDoneEvent() {
		if (onPositiveTransitionDone != null) {
			onPositiveTransitionDone ();
		}
	}
	
	public static event NegativeTransitionDone onNegativeTransitionDone;
	public static void TriggerNegativeTransitionDoneEvent() {
		if (onNegativeTransitionDone != null) {
			onNegativeTransitionDone ();
		}
	}
	#endregion

	#region VARIABLE_SETUP_AND_REFERENCE
	GameObject loadingPrefab;
	GameObject interfaceToDestroy;
	Animator interfaceAnimator;
	LoadingDirection dir;
	float textureDimensionX, textureDimensionY;
	
	/// <summary>
	/// Local position the loading prefab is placed at before it fades in.
	/// </summary>
	Vector3 topPosition = new Vector3(0, 0, 0);
	float timeForTween = 0.2f;
	bool useAnimation;
	string graphicForLoad;
	CanvasGroup popupCanvasGroup;
	#endregion
	
	#region CREATE_LOADING
	public void LoadPrefab(string graphicForLoad, LoadingDirection direction) {
		dir = direction;
		// The prefab is loaded from a Resources folder named Loading, so the default name gives
		// Loading/LoadingPrefab, and it is placed under the PopupCanvas object without keeping its
		// world position.
		loadingPrefab = Instantiate(Resources.Load("Loading/" + graphicForLoad )) as GameObject;
		loadingPrefab.transform.SetParent(GameObject.Find("PopupCanvas").transform, false);
		// Its sibling index is set to one more than the index PopupCanvas has within its own
		// parent.
		loadingPrefab.transform.SetSiblingIndex(loadingPrefab.transform.parent.GetSiblingIndex()+1);

		popupCanvasGroup = loadingPrefab.GetComponent<CanvasGroup>();
		// It starts fully transparent, and the ValueTo tween below sends UpdateAlpha values from 0
		// to 1.
		popupCanvasGroup.alpha = 0;
		switch (dir) {
			case LoadingDirection.BottomToTop:
				throw new NotImplementedException();
			case LoadingDirection.TopToBottom:
				loadingPrefab.transform.localPosition = topPosition;
				break;
			case LoadingDirection.LeftToRight:
				throw new NotImplementedException();
			case LoadingDirection.RightToLeft:
				throw new NotImplementedException();
		}

		TweenManager tween = new TweenManager();
						
		// Two tweens run together for timeForTween (0.2 s): the move tween names
		// MakePositiveTransition on this object as the method to run when done, and the value
		// tween fades the prefab in.
		tween.MakeTween(MoveTween.MoveTo, loadingPrefab, 0, 0, 0, timeForTween, iTween.EaseType.linear, true, "MakePositiveTransition", this.gameObject);
		tween.ValueTo(this.gameObject, 0, 1, timeForTween, "UpdateAlpha");
	}

	void UpdateAlpha(float alpha) {
		// Exceptions are swallowed, for example when the prefab is destroyed while a fade is still
		// sending values.
		try {
			popupCanvasGroup.alpha = alpha;
		} catch {}
	}
	#endregion

	#region START_DESTROY_LOADING
	public void StartInterfaceTransition(GameObject _interfaceToDestroy, LoadingDirection direction, string loadingPrefabName = "LoadingPrefab") {
		// The animation path subscribes to AnimatorManager's done event and waits for the Hide
		// state; any other direction uses the loading prefab.
		if(direction == LoadingDirection.None_UseInterfaceAnimation) {
			useAnimation = true;
			interfaceToDestroy = _interfaceToDestroy;
			interfaceAnimator = interfaceToDestroy.GetComponent<Animator>();
			interfaceAnimator.SetTrigger("Hide");
			AnimatorManager.onDoneAnimation += ContinueAnimation;
		} else {
			graphicForLoad = loadingPrefabName;
			LoadPrefab(graphicForLoad, direction);
		}
	}

	void ContinueAnimation(AnimatorStateInfo stateinfo) {
		// Other finished states are ignored, and unsubscribing after HideAnimation stops later
		// animations from firing the positive event again.
		if (stateinfo.IsName("HideAnimation")) {
			MakePositiveTransition ();
			AnimatorManager.onDoneAnimation -= ContinueAnimation;
		}
	}

	void GetFinalPositionTween() {
		switch(dir) {
			case LoadingDirection.BottomToTop:
				throw new NotImplementedException();
			case LoadingDirection.TopToBottom:
				TweenManager tween = new TweenManager();
				
				tween.MakeTween(MoveTween.MoveTo, loadingPrefab, 0, 0, 0, timeForTween, iTween.EaseType.linear, true, "MakeNegativeTransition", this.gameObject);
				tween.ValueTo(this.gameObject, 1, 0, timeForTween, "UpdateAlpha");
				break;
			case LoadingDirection.LeftToRight:
				throw new NotImplementedException();
			case LoadingDirection.RightToLeft:
				throw new NotImplementedException();
		}
	}

	/// <summary>
	/// After an animation there is no prefab to fade, so the negative event fires at once.
	/// </summary>
	public void ContinueInterfaceTransition() {
		if(useAnimation) {
			MakeNegativeTransition();
		} else {
			GetFinalPositionTween();
		}
	}
	#endregion	
	#region TRANSITIONS_MANAGER
	void MakePositiveTransition() {
		TriggerPositiveTransitionDoneEvent();
	}
	
	void MakeNegativeTransition() {
		// Resetting useAnimation sends the next ContinueInterfaceTransition down the fade-out path
		// unless a new animation transition sets it again; subscribers run before the prefab is
		// destroyed.
		useAnimation = false;
		TriggerNegativeTransitionDoneEvent();
		Destroy(loadingPrefab);
	}
	#endregion
}
