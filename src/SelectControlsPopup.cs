using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the player pick the driving controls. Each option button is named after its InputOptions
/// value; in a level the new controls take over once the popup is gone.
/// </summary>
public class SelectControlsPopup : GenericPopup {

	public Text selectedText;

	public override void Start () {
		base.Start ();
		selectedText.text = GameStatus.GetSelectedInput ().ToString ();
	}

	public override void PerformClickActionsPopup (GameObject button){
		base.PerformClickActionsPopup (button);
		if (System.Enum.IsDefined (typeof(InputOptions), button.name)) {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			GameStatus.SetInput ((InputOptions)System.Enum.Parse (typeof(InputOptions), button.name));
			selectedText.text = button.name;
		}
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonBack,false);
			GameStatus.SaveGameStatus ();
			ClosePopup (true, null);
		}
	}

	/// <summary>
	/// Tells the level the interface is ready, so it starts the controls picked here.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		GameStatusTracker.TriggerInputChangeDoneEvent ();
	}
}
