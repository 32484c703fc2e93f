using UnityEngine;

/// <summary>
/// Base of every screen. Its buttons stay off until the loader reports the interface as loaded;
/// an open popup turns them off until the popup closes.
/// </summary>
public class GenericInterfaceController : MonoBehaviour {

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
		UserInputManager.onButtonUp += ButtonUp;
		AssetsLoaderManager.onPopupWasClosed += PopupWasClosed;
		ListenForInterfaceWasLoadedEvent();
	}

	/// <summary>
	/// Clicks count only while the screen takes input, so a popup's button is not taken for the
	/// screen's own of the same name (both have a CloseButton).
	/// </summary>
	void ButtonUp(GameObject button) {
		if (GetComponent<CanvasGroup>().interactable) {
			PerformClickActions(button);
		}
	}

	public virtual void ListenForInterfaceWasLoadedEvent() {
		AssetsLoaderManager.onInterfaceWasLoaded += AllWasLoaded;
	}

	public virtual void AllWasLoaded() {
		AssetsLoaderManager.onInterfaceWasLoaded -= AllWasLoaded;
		EnableButtons();
	}

	public virtual void EnableButtons() {
		GetComponent<CanvasGroup>().interactable = true;
	}

	public void DisableButtons() {
		GetComponent<CanvasGroup>().interactable = false;
	}

	public virtual void PerformClickActions(GameObject button) {
	}

	public virtual void PopupWasClosed(string name) {
		EnableButtons();
	}

	public void PopupIsActive(GenericPopup popup) {
		DisableButtons();
	}

	public virtual void OnDestroy() {
		UserInputManager.onButtonUp -= ButtonUp;
		AssetsLoaderManager.onPopupWasClosed -= PopupWasClosed;
		AssetsLoaderManager.onInterfaceWasLoaded -= AllWasLoaded;
	}
}
