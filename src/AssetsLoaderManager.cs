/*
 * Drives screen changes through a loading animation. A scene or interface load starts the cover
 * transition, and when the animation signals its positive half is done the manager swaps content.
 * It then either finishes the transition itself or raises MiddleTransitionReached so another
 * caller can resume it with ContinueInterfaceTransition or ContinueLevelTransition. Each step
 * subscribes the next handler to a static LoadingAnimationManager, AnimatorManager or SceneManager
 * event, and the handler unsubscribes itself when it runs, so each one fires once per load. Popups
 * are created under a separate canvas, and a static name history plus the static current popup let
 * one popup be swapped for another and later reopened by back navigation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using PsychoticLab;
using System;

public class AssetsLoaderManager : Singleton<AssetsLoaderManager> {

    /// <summary>
    /// Names of popups that were replaced by other popups, oldest first; the last entry is reopened
    /// when ParentPopup is requested. It is static, so every instance shares it, and it is reset
    /// whenever a popup closes or the content is swapped.
    /// </summary>
    static List<String> previosPopup=new List<string>();

    LoadingAnimationManager loadingAnimation;

    Transform interfaceCanvas;
    Transform popupCanvas;

    String sceneToLoad;
    String interfaceToLoad;

    public GameObject currentInterface;
    /// <summary>
    /// The one popup this manager tracks as open, or null. It is static so the static
    /// TriggerPopupWasClosedEvent can clear it.
    /// </summary>
    static GameObject currentPopup;

    public String previousInterface{ get; set; }
    public String previousScene{ get; set; }

    /// <summary>
    /// Set only by the scene-plus-interface Load and cleared by ContinueLevelTransition, so only
    /// that overload builds an interface after the new scene loads.
    /// </summary>
    bool loadInterfaceInNewScene;
    /// <summary>
    /// Copied from the autoTransition argument. When false, the load pauses after the content swap
    /// and raises MiddleTransitionReached instead of finishing.
    /// </summary>
    bool continueTransition;

    #region global variables

    LoadingAnimationManager LoadingAnimation {
        get {
            if (loadingAnimation == null) {
                // Added to this object on first use, so no LoadingAnimationManager has to be
                // attached beforehand.
                loadingAnimation = gameObject.AddComponent<LoadingAnimationManager> ();
            }

            return loadingAnimation;
        }
    }

    Transform InterfaceCanvas {
        get {
            if (interfaceCanvas == null) {
                // Unity's == treats a destroyed object as null, so after a scene load the cached
                // transform reads as null and the canvas is looked up again in the new scene.
                interfaceCanvas = GameObject.Find ("InterfaceCanvas").transform;
            }

            return interfaceCanvas;
        }
    }

    Transform PopupCanvas {
        get {
            if (popupCanvas == null) {
                popupCanvas = GameObject.Find ("PopupCanvas").transform;
            }

            return popupCanvas;
        }
    }

    #endregion

    #region delegates and events

    public delegate void MiddleTransitionReached ();

    public static event MiddleTransitionReached onMiddleTransitionReached;

    public static void TriggerMiddleTransitionReachedEvent()
    {
        if (onMiddleTransitionReached != null) 
        {
            onMiddleTransitionReached ();
        }
    }

    public delegate void InterfaceWasLoaded ();

    public static event InterfaceWasLoaded onInterfaceWasLoaded;

    public static void TriggerInterfaceWasLoadedEvent()
    {
        if (onInterfaceWasLoaded != null) 
        {
            onInterfaceWasLoaded ();
        }
    }

    public delegate void PopupWasClosed (string name);

    public static event PopupWasClosed onPopupWasClosed;

    public static void TriggerPopupWasClosedEvent(string name)
    {
        // Clears the open popup and the whole back history before notifying listeners, so the next
        // Load after any close starts with no history.
        currentPopup = null;
        previosPopup=new List<string>();
        if (onPopupWasClosed != null) 
        {
            onPopupWasClosed (name);
        }
    }

    public delegate void PopupWasOpened (string name);

    public static event PopupWasClosed onPopupWasOpened;

    public static void TriggerPopupWasOpenedEvent(string name)
    {
        if (onPopupWasOpened != null) 
        {
            onPopupWasOpened (name);
        }
    }

    #endregion

    #region public functions

    /// <summary>
    /// Starts the cover animation and defers the real work to the queued handler. For Scene it
    /// records the active scene and queues BeginLoadingLevelProcess. For Interface it hands the
    /// current interface to the animation, records its name and queues
    /// BeginLoadingInterfaceProcess. A type matching neither case does nothing.
    /// </summary>
    public void Load(string whatToLoad, LoadingType type, LoadingDirection direction = LoadingDirection.TopToBottom, bool autoTransition = true)
    {
        switch (type) 
        {
    case LoadingType.Scene:
            Debug.Log ("Load Scene "+ whatToLoad);
            previousScene = SceneManager.GetActiveScene ().name;
            LoadingAnimation.StartInterfaceTransition (null, direction,"LoadingPrefab");
            sceneToLoad = whatToLoad;
            continueTransition = autoTransition;
            LoadingAnimationManager.onPositiveTransitionDone += BeginLoadingLevelProcess;
    	break;
    case LoadingType.Interface:
            if(currentInterface!=null)
            {
                previousInterface = currentInterface.name;
            }

            LoadingAnimation.StartInterfaceTransition (currentInterface, direction,"LoadingPrefab");
            interfaceToLoad = whatToLoad;
            continueTransition = autoTransition;
	        LoadingAnimationManager.onPositiveTransitionDone += BeginLoadingInterfaceProcess;
	    break;
        }
    }

    /**
     * sceneName as String is the name of the new scene
     * interfaceName as String is the prefab name of the new interface
     * direction is optional
     * autotransition as bool is optional
     */
	public void Load (string sceneName, string interfaceName, LoadingDirection direction = LoadingDirection.TopToBottom, bool autotransition = true)
	{
        Debug.Log ("i. LoadInterfaceInNewScene"+sceneName);
		// Passes null, so the current interface is not handed to the animation; it is destroyed
		// later in BeginLoadingLevelProcess.
		LoadingAnimation.StartInterfaceTransition (null, direction,"LoadingPrefab");
        if (currentInterface != null) {
            previousInterface = currentInterface.name;
        }
		previousScene = SceneManager.GetActiveScene ().name;

        sceneToLoad = sceneName;
		interfaceToLoad = interfaceName;
		continueTransition = autotransition;
		// Tells ContinueLevelTransition to build interfaceToLoad once the scene arrives, instead
		// of only finishing the animation.
		loadInterfaceInNewScene = true;

		LoadingAnimationManager.onPositiveTransitionDone += BeginLoadingLevelProcess;
	}

    /**
     * popupName as String is the prefab name of the popup that will be instantiated
     * parent is the interface that owns the popup
     */
    public void Load(string popupName, GenericInterfaceController parent = null)
    {
        // With a parent, the new popup opens without closing or recording any existing one; it is
        // linked to the parent and the parent is told it is active. Popups start at y 1000 with
        // the Animator off and input blocked, and nothing here re-enables them.
        if (parent) {
            currentPopup = Instantiate (Resources.Load ("Popups/" + popupName)) as GameObject;
            currentPopup.name = popupName;
            currentPopup.transform.SetParent (PopupCanvas, false);
            currentPopup.GetComponent<Animator> ().enabled = false;
            currentPopup.transform.localPosition = new Vector3 (0, 1000, 0);
            currentPopup.transform.localRotation = Quaternion.identity;
            currentPopup.GetComponent<CanvasGroup> ().interactable = false;
            currentPopup.GetComponent<GenericPopup>().SetParent (parent);
            parent.PopupIsActive(currentPopup.GetComponent<GenericPopup>());
        } else if (currentPopup != null) {
            // Back navigation pops the most recent name from the history. If the history is empty,
            // the name stays ParentPopup's own string and LoadPopup is asked for that prefab.
            if (popupName == PopupNames.ParentPopup.ToString()) {
                if (previosPopup.Count > 0) {
                    popupName = previosPopup [previosPopup.Count - 1];
                    previosPopup.Remove (popupName);
                }
            } else {
                // Records the popup being replaced unless its name is already listed, so the
                // history holds no duplicates. Example: with A open, loading B gives [A]; loading
                // C from B gives [A, B]; ParentPopup then closes C, reopens B and leaves [A].
                bool isInList = false;
                for (int i = 0; i < previosPopup.Count; i++) {
                    if (previosPopup [i] == currentPopup.name) {
                        isInList = true;
                        break;
                    }
                }
                if (!isInList) {
                    previosPopup.Add (currentPopup.name);
                }
            }

            // Captured in a local so the callback keeps the closing popup even if currentPopup
            // changes before it runs; LoadPopup gives the replacement this popup's parent.
            GameObject prevPopup = currentPopup;
            prevPopup.GetComponent<GenericPopup> ().ClosePopup (false, () => {
                LoadPopup (popupName,prevPopup);
            });
        } else {
            // With no parent and nothing open, this is a plain popup with no GenericPopup parent
            // link and no history entry.
            currentPopup = Instantiate (Resources.Load ("Popups/" + popupName)) as GameObject;
            currentPopup.transform.SetParent (PopupCanvas, false);
            currentPopup.GetComponent<Animator> ().enabled = false;
            currentPopup.transform.localPosition = new Vector3 (0, 1000, 0);
            currentPopup.transform.localRotation = Quaternion.identity;
            currentPopup.name = popupName;
            currentPopup.GetComponent<CanvasGroup> ().interactable = false;
        }
        // Reports the name of the popup being opened; in the switch case it is created later, in
        // the close callback.
        TriggerPopupWasOpenedEvent (popupName);
    }

    public void RemoveParentPopup(string name)
    {
        // Removes the first matching history entry; if the name is absent, nothing changes.
        previosPopup.Remove (name);
    }

    #endregion

    #region private functions

    /// <summary>
    /// Runs from the old popup's close callback. If loading or configuring the prefab throws, for
    /// example when no resource has that name and Instantiate receives null, the old popup is
    /// closed again with true.
    /// </summary>
    void LoadPopup(string popupName, GameObject prevPopup)
    {
        try {
            currentPopup = Instantiate (Resources.Load ("Popups/" + popupName)) as GameObject;
            currentPopup.name = popupName;
            currentPopup.transform.SetParent (PopupCanvas, false);
            currentPopup.GetComponent<Animator> ().enabled = false;
            currentPopup.transform.localPosition = new Vector3 (0, 1000, 0);
            currentPopup.transform.localRotation = Quaternion.identity;
            currentPopup.GetComponent<GenericPopup>().SetParent (prevPopup.GetComponent<GenericPopup> ().parent);
            currentPopup.GetComponent<CanvasGroup> ().interactable = false;
        } catch {
            prevPopup.GetComponent<GenericPopup> ().ClosePopup (true, null);
        }

    }

    /// <summary>
    /// Begins the loading interface process.
    /// </summary>
    void BeginLoadingInterfaceProcess () 
	{
		// Unsubscribes first so a later positive transition does not rebuild this interface.
		LoadingAnimationManager.onPositiveTransitionDone -= BeginLoadingInterfaceProcess;

        Destroy(currentInterface);
        Destroy(currentPopup);
        // Swapping content discards any open popup together with its history.
        previosPopup=new List<string>();
        currentPopup = null;
		// Spawned far off-screen and parented without keeping world position. It becomes the first
		// sibling, drawn behind later siblings, and its input stays blocked.
		currentInterface = Instantiate (Resources.Load ("Interfaces/" + interfaceToLoad), new Vector3(0,10000,0), Quaternion.identity) as GameObject;
		currentInterface.transform.SetParent (InterfaceCanvas, false);
        currentInterface.name = interfaceToLoad;
		currentInterface.transform.SetSiblingIndex (0);
		currentInterface.GetComponent<CanvasGroup> ().interactable = false;
        
		// When paused, an outside caller must call ContinueInterfaceTransition to reach
		// LoadingInterfaceComplete and the InterfaceWasLoaded event.
		if (continueTransition) {
			ContinueInterfaceTransition ();
		} else {
            TriggerMiddleTransitionReachedEvent();
		}
	}

	public void ContinueInterfaceTransition ()
	{
		// Subscribes before starting the animation so its completion event cannot be missed.
		LoadingAnimationManager.onNegativeTransitionDone += LoadingInterfaceComplete;
		LoadingAnimation.ContinueInterfaceTransition ();
	}

	void LoadingInterfaceComplete ()
	{
		LoadingAnimationManager.onNegativeTransitionDone -= LoadingInterfaceComplete;
        // Frees assets that are no longer referenced now that the old interface is gone.
        Resources.UnloadUnusedAssets();
		Animator animator = currentInterface.GetComponent<Animator> ();
        // With an Animator, completion waits for the Show animation; without one,
        // InterfaceWasLoaded fires at once.
        if (animator != null) {
            animator.SetTrigger ("Show");

            AnimatorManager.onDoneAnimation += InterfaceAnimationComplete;
        } else {
            TriggerLoadingComplete ();
        }
	}

	void InterfaceAnimationComplete (AnimatorStateInfo stateinfo)
	{
		// AnimatorManager reports every finished state. Other states are ignored, and the handler
		// stays subscribed until ShowInterfaceAnimation ends.
		if (stateinfo.IsName ("ShowInterfaceAnimation")) 
		{
			AnimatorManager.onDoneAnimation -= InterfaceAnimationComplete;
			TriggerLoadingComplete ();
		}
	}

	void TriggerLoadingComplete ()
	{

        Debug.Log("trigger 1");
        
		TriggerInterfaceWasLoadedEvent ();


	}

	void BeginLoadingLevelProcess ()
	{
        Destroy(currentPopup);
        Destroy(currentInterface);
        previosPopup=new List<string>();
        currentPopup = null;

		// Subscribed before LoadScene so this load's sceneLoaded is caught; the handler removes
		// itself, so it fires once.
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
		SceneManager.LoadScene (sceneToLoad);

		LoadingAnimationManager.onPositiveTransitionDone -= BeginLoadingLevelProcess;
	}

	void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode) 
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
		 
        
        
        if (continueTransition) 
        {
            ContinueLevelTransition ();
        } else 
        {
            TriggerMiddleTransitionReachedEvent ();
        }
	}

	public void ContinueLevelTransition ()
	{
		// In a scene-only load the animation is resumed directly, without
		// LoadingInterfaceComplete, so InterfaceWasLoaded is not raised. The flag is reset before
		// building so the next scene load starts clean.
		if (loadInterfaceInNewScene) {
			loadInterfaceInNewScene = false;
			BeginLoadingInterfaceProcess ();
		} else {
			LoadingAnimation.ContinueInterfaceTransition ();
		}
	}

    public GameObject CurrentPopUp()
    {
        return currentPopup;
    }

    #endregion
}
