/*
 * Runs one-time interface tutorials from a fixed table that ties each tutorial type to the
 * interface it appears on and to the named scene object it points at. Callers activate entries and
 * then show the tutorial for an interface: the first active entry for that interface gets an
 * overlay holding a clone of the target and a pointing hand. Raising the static done event
 * destroys the overlay and marks its entry as used in PlayerPrefs, so that tutorial stays off in
 * later sessions.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public delegate void AnimationHandDone();
    /// <summary>
    /// The event is static, so any code can end the current tutorial without holding a reference to
    /// this manager.
    /// </summary>
    public static event AnimationHandDone onInterfaceTutorialDone;

    public static void TriggerInterfaceTutorialDone()
    {
        // When no overlay is subscribed, the call does nothing.
        if (onInterfaceTutorialDone != null)
        {
            onInterfaceTutorialDone();
        }
    }


    private GameStatusTracker gameStatus;
    /// <summary>
    /// Fetched from GameManager on first access and cached after that.
    /// </summary>
    private GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
            {
                gameStatus = GameManager.Instance.GameStatus;
            }
            return gameStatus;
        }
    }


    private GameObject handAnimation;
    /// <summary>
    /// Root of the overlay on screen. Its name is the tutorial id as text, and
    /// DestroyInterfaceAnimation uses that name to find the entry to mark as used.
    /// </summary>
    private GameObject interfaceAnimation;

    /// <summary>
    /// Sets which way the hand points: BottomRight keeps the prefab's own scale, and the other
    /// values mirror it on one or both axes.
    /// </summary>
    private enum HandDirection
    {
        BottomRight,
        BottomLeft,
        TopLeft,
        TopRight
    }

    public enum TutorialTypes
    {
        Level0_MapInterface,
        Level0SecondClick_MapInterface,
        Level1_MapInterface,
        Level1SecondClick_MapInterface,
        BuyTier0_GarageInterface,
        BuyButton_BuyVehiclePopup,
        MapButton_GarageInterface,
        DailyRewardButton_MapInterface
    };


    /// <summary>
    /// Every entry starts inactive. Order matters: lookups by interface stop at the first active
    /// match, so if Level0_MapInterface and Level0SecondClick_MapInterface are both active, the
    /// first one is shown.
    /// </summary>
    private InterfaceTutorial[] interfaceTutorial = new InterfaceTutorial[] {
        new InterfaceTutorial(TutorialTypes.Level0_MapInterface, GUIInterfaceNames.MapInterface.ToString(), "LevelHolder_4", false, HandDirection.BottomLeft),
        new InterfaceTutorial(TutorialTypes.Level0SecondClick_MapInterface, GUIInterfaceNames.MapInterface.ToString(), "PlayButton", false, HandDirection.BottomLeft),
       new InterfaceTutorial(TutorialTypes.Level1_MapInterface, GUIInterfaceNames.MapInterface.ToString(), "LevelHolder_20", false, HandDirection.BottomLeft),
        new InterfaceTutorial(TutorialTypes.Level1SecondClick_MapInterface, GUIInterfaceNames.MapInterface.ToString(), "PlayButton", false, HandDirection.BottomLeft),
        new InterfaceTutorial(TutorialTypes.BuyTier0_GarageInterface, GUIInterfaceNames.GarageInterface.ToString(), "BuyButton", false, HandDirection.BottomLeft),
        new InterfaceTutorial(TutorialTypes.BuyButton_BuyVehiclePopup, PopupNames.BuyVehiclePopup.ToString(), "BuyButtonPopup", false, HandDirection.BottomLeft),
        new InterfaceTutorial(TutorialTypes.MapButton_GarageInterface, GUIInterfaceNames.GarageInterface.ToString(), "MapButton", false, HandDirection.TopLeft),
        new InterfaceTutorial(TutorialTypes.DailyRewardButton_MapInterface, GUIInterfaceNames.MapInterface.ToString(), "DailyRewardButton", false, HandDirection.BottomLeft),
    };

    private bool tutorialIsActive;


    /// <summary>
    /// Activates each entry with this id; an entry already saved as used stays inactive.
    /// </summary>
    public void ActivateTutorial(TutorialTypes tutorial)
    {

        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].id == tutorial)
            {
                interfaceTutorial[i].Activate();
            }
        }
    }

    /// <summary>
    /// Points the entry at a different scene object, which is used the next time its overlay is
    /// built.
    /// </summary>
    public void ChangeGameobject(TutorialTypes tutorial, string name)
    {


        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].id == tutorial)
            {
                interfaceTutorial[i].ChangeObject(name);
            }
        }
    }

    public bool IsTutorialActive(TutorialTypes tutorial)
    {

        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].id == tutorial)
            {
                return interfaceTutorial[i].IsActivated();
            }
        }
        // An id that is not in the table counts as inactive.
        return false;
    }


    public bool IsTutorialUsed(TutorialTypes tutorial)
    {

        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].id == tutorial)
            {
                return interfaceTutorial[i].WasUsed();
            }
        }
        // An id that is not in the table counts as already used.
        return true;
    }



    /// <summary>
    /// With showBg false, builds the same overlay but hides its background and its highlight.
    /// </summary>
    public void ShowInterfaceTutorial(string interfaceName, bool showBg = true)
    {


        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].interfaceName == interfaceName && interfaceTutorial[i].IsActivated())
            {
                LoadInterfaceTutorial(interfaceTutorial[i].id, interfaceTutorial[i].gameObjectName, interfaceTutorial[i].mirror, showBg);
                break;
            }
        }


        
    }

    public void ShowInterfaceHand(string interfaceName)
    {
       

        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].interfaceName == interfaceName)
            {
				// Logged for every entry of this interface before the activity check, whether the
				// entry is active or not.
				Debug.Log("SHOW HAND " + interfaceTutorial[i].id + " " + interfaceTutorial[i].IsActivated());
                if (interfaceTutorial[i].IsActivated())
                {
                    LoadInterfaceHand(interfaceTutorial[i].id, interfaceTutorial[i].gameObjectName, interfaceTutorial[i].mirror);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Builds a hand-only overlay with no background prefab; nothing happens when no object has the
    /// given name.
    /// </summary>
    private void LoadInterfaceHand(TutorialTypes id, string name, HandDirection mirror)
    {
       
        GameObject originalObj = GameObject.Find(name);
        if (originalObj)
        {

            interfaceAnimation = new GameObject();
            interfaceAnimation.name = id.ToString();
            // The overlay goes under Canvas_BombCategory when that object exists, and otherwise
            // under PopupCanvas.
            if (GameObject.Find("Canvas_BombCategory") == null)
            {
                interfaceAnimation.transform.SetParent(GameObject.Find("PopupCanvas").transform, false);
            }
            else
            {
                interfaceAnimation.transform.SetParent(GameObject.Find("Canvas_BombCategory").transform, false);
            }


            // The clone sits in front of the real object so it shows through the overlay.
            // SetParent with false keeps local values, and then the world position is copied so
            // the clone lines up exactly.
            GameObject highlightObj = Instantiate(originalObj);
            highlightObj.name = name;
            highlightObj.transform.SetParent(interfaceAnimation.transform, false);
            highlightObj.transform.position = originalObj.transform.position;


            GameObject TutorialHand = Instantiate(Resources.Load("Objects/TutorialHand")) as GameObject;
            TutorialHand.transform.SetParent(interfaceAnimation.transform, false);
            TutorialHand.transform.position = highlightObj.transform.position;

            // For example, BottomLeft gives a scale of (-1, 1, 1), a horizontal mirror; TopLeft
            // flips both axes and TopRight flips only the vertical one.
            if (mirror == HandDirection.BottomLeft)
            {
                TutorialHand.transform.localScale = new Vector3(-1, 1, 1);

            }

            if (mirror == HandDirection.TopLeft)
            {
                TutorialHand.transform.localScale = new Vector3(-1, -1, 1);

            }

            if (mirror == HandDirection.TopRight)
            {
                TutorialHand.transform.localScale = new Vector3(1, -1, 1);

            }


            onInterfaceTutorialDone += DestroyInterfaceAnimation;
        }
    }


    /// <summary>
    /// Builds the full overlay under PopupCanvas: a background prefab loaded from Resources, the
    /// highlight clone and the hand.
    /// </summary>
    private void LoadInterfaceTutorial(TutorialTypes id, string name, HandDirection mirror, bool showBg)
    {
      
        GameObject originalObj = GameObject.Find(name);
        if (originalObj)
        {
            // A tutorial shown again replaces the overlay still on screen and its handler.
            if (interfaceAnimation)
            {
                Destroy(interfaceAnimation);
            }
            // Removing the handler before adding it again below keeps this path's subscription to
            // one.
            onInterfaceTutorialDone -= DestroyInterfaceAnimation;

            interfaceAnimation = Instantiate(Resources.Load<GameObject>("Loading/TutorialBg"));
            interfaceAnimation.name = id.ToString();
            interfaceAnimation.transform.SetParent(GameObject.Find("PopupCanvas").transform, false);

            

            GameObject highlightObj = Instantiate(originalObj);
            highlightObj.name = name;
            highlightObj.transform.SetParent(interfaceAnimation.transform, false);
            highlightObj.transform.position = originalObj.transform.position;

           

            GameObject TutorialHand = Instantiate(Resources.Load("Loading/TutorialHand")) as GameObject;
            TutorialHand.transform.SetParent(interfaceAnimation.transform, false);
            TutorialHand.transform.position = highlightObj.transform.position;

            if (mirror == HandDirection.BottomLeft)
            {
                TutorialHand.transform.localScale = new Vector3(-1, 1, 1);

            }

            if (mirror == HandDirection.TopLeft)
            {
                TutorialHand.transform.localScale = new Vector3(-1, -1, 1);

            }

            if (mirror == HandDirection.TopRight)
            {
                TutorialHand.transform.localScale = new Vector3(1, -1, 1);

            }


            onInterfaceTutorialDone += DestroyInterfaceAnimation;


            // Hiding the background Image and the clone leaves only the hand, pointing at the real
            // object.
            if (!showBg) {
                interfaceAnimation.GetComponent<Image>().enabled = false;
                highlightObj.SetActive(false);
            }



        }
    }

    
    /// <summary>
    /// Handler for the done event. It marks as used the entry whose id matches the overlay's name,
    /// destroys the overlay and unsubscribes, so it runs once per overlay.
    /// </summary>
    void DestroyInterfaceAnimation()
    {

        for (int i = 0; i < interfaceTutorial.Length; i++)
        {
            if (interfaceTutorial[i].id.ToString() == interfaceAnimation.name)
            {
                interfaceTutorial[i].MarkAsUsed();
            }
        }

        Destroy(interfaceAnimation);

        onInterfaceTutorialDone -= DestroyInterfaceAnimation;
    }

    

    /// <summary>
    /// One table row plus its stored state. Disabled is 0 until the entry is used and 1 afterwards,
    /// while canBeActivated is the switch that Activate sets for the current session.
    /// </summary>
    private class InterfaceTutorial
    {
        public TutorialTypes id;
        public string interfaceName;
        public string gameObjectName;
        private bool canBeActivated;
        public HandDirection mirror;
        /// <summary>
        /// Only one-time entries are marked as used; every table entry keeps the default of true.
        /// </summary>
        private bool oneTime = true;

        private int disabled = -1;

        private int Disabled
        {
            get
            {
                
				// Read lazily on first use, with the id's enum name as the key, for example
				// "Level1_MapInterface"; -1 means it has not been read yet.
				if (disabled == -1) {
					disabled = Load (id.ToString ());
				}
					
				return disabled;
            }
            set
            {
                disabled = value;
                // Stores 1 under the id's name. MarkAsUsed only ever assigns 1, so the value in
                // memory and the stored value agree.
                Save(id.ToString());
            }
        }

        public InterfaceTutorial(TutorialTypes _id, string _interfaceName, string _gameObjectName, bool _activated, HandDirection _mirror, bool _oneTime = true)
        {

            id = _id;
            interfaceName = _interfaceName;
            gameObjectName = _gameObjectName;
            canBeActivated = _activated;
            mirror = _mirror;
            oneTime = _oneTime;


        }

        public void ChangeObject(string _gameObjectName)
        {

            gameObjectName = _gameObjectName;
        }

        /// <summary>
        /// Active only when switched on in this session and not saved as used.
        /// </summary>
        public bool IsActivated()
        {
            if (canBeActivated && Disabled == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Activate()
        {
            if (Disabled == 0)
            {
                canBeActivated = true;
            }
        }

        public void MarkAsUsed()
        {
            // After this, the stored 1 keeps IsActivated false and WasUsed true in this session
            // and in later ones.
            if (oneTime == true && Disabled == 0) {
                Disabled = 1;
            }
        }

        public bool WasUsed() {
            if (Disabled == 1)
            {
                return true;
            }
            else {
                return false;
            }
        }

        int Load (string name) {
			// A missing key reads as 0, meaning never used.
			if (!PlayerPrefs.HasKey (name)) {
				return 0;
			}
			else {
				return PlayerPrefs.GetInt (name);
			}
        }

        void Save (string name)
        {
            PlayerPrefs.SetInt(name, 1);
            // Writes the prefs to storage right away instead of leaving it until the application
            // quits.
            PlayerPrefs.Save();
        }
    }

   
}
