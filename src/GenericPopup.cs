using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of every popup. The loader leaves a new popup 1000 units up with its animator and input
/// off; Start slides it into view and turns its input on. Closing slides it out again.
/// </summary>
public class GenericPopup : MonoBehaviour {

	public GenericInterfaceController parent;

	const float timeForTween = 0.2f;
	bool closed;
	UnityAction afterClose;

	protected GameStatusTracker GameStatus {
		get { return GameManager.Instance.GameStatus; }
	}

	protected SoundLoaderManager SoundLoader {
		get { return GameManager.Instance.SoundLoader; }
	}

	protected AssetsLoaderManager AssetsLoader {
		get { return GameManager.Instance.AssetsLoader; }
	}

	public virtual void Start() {
		UserInputManager.onButtonUp += PerformClickActionsPopup;
		GetComponent<Animator>().enabled = true;
		new TweenManager().MakeTween(MoveTween.MoveTo, gameObject, 0, 0, 0, timeForTween, iTween.EaseType.linear, true, "PopupShown", gameObject);
	}

	void PopupShown() {
		EnablePopup();
	}

	public void SetParent(GenericInterfaceController _parent) {
		parent = _parent;
	}

	public virtual void PerformClickActionsPopup(GameObject button) {
	}

	/// <summary>
	/// true: the popup is closed and TriggerPopupWasClosedEvent tells the interface; false: it
	/// makes way for another popup. onClosed runs once it is out of view.
	/// </summary>
	public void ClosePopup(bool popupClosed, UnityAction onClosed) {
		DisablePopup();
		closed = popupClosed;
		afterClose = onClosed;
		new TweenManager().MakeTween(MoveTween.MoveTo, gameObject, 0, 1000, 0, timeForTween, iTween.EaseType.linear, true, "PopupHidden", gameObject);
	}

	void PopupHidden() {
		if (afterClose != null) {
			afterClose();
		}
		Destroy(gameObject);
		if (closed) {
			AssetsLoaderManager.TriggerPopupWasClosedEvent(gameObject.name);
		}
	}

	public void DisablePopup() {
		GetComponent<CanvasGroup>().interactable = false;
	}

	public virtual void EnablePopup() {
		GetComponent<CanvasGroup>().interactable = true;
	}

	public virtual void OnDestroy() {
		UserInputManager.onButtonUp -= PerformClickActionsPopup;
	}
}
