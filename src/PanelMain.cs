/*
 * Home screen panel. Start and Open both activate the main object, set the sound and music toggle
 * images from the mute flags of the two sound channels, and log the home screen to analytics. Open
 * also switches the main camera to its home behaviour and shows cross-promotion, while Close only
 * hides the main object. Buttons route to other panels or popups through UISystem. Each toggle
 * flips its channel before redrawing its image, so the image shows the new state.
 */
using UnityEngine;

public class PanelMain : sDefaultPanel
{
	[SerializeField]
	private GameObject mainObj;

	[SerializeField]
	private string bgName;

	[SerializeField]
	private GameObject buttonIAP;

	[SerializeField]
	private GroupUIImageInfo UISoundInfo;

	[SerializeField]
	private GroupUIImageInfo UIMusicInfo;

	protected override void Start ()
	{
		base.Start ();

		mainObj.SetActive (true);

		// Background music starts here in Start at volume 0.15, not in Open. The world panel
		// starts its own track whenever it opens.
		SoundSystem.soundBGs.PlayBackgroundSound (bgName, 0.15f);
		UISoundInfo.Set (!SoundSystem.soundEffects.isMute);
		UIMusicInfo.Set (!SoundSystem.soundBGs.isMute);
		SUGame.Get<SUAnalytics> ().LogScreen ("Home Screen");


		// Hardcode
		buttonIAP.SetActive (false);
	}

	public override void Open ()
	{
		base.Open ();

		Camera.main.GetComponent<CameraBehaviourManager> ().SwitchBehaviour<HomeCameraBehaviour> ();
		mainObj.SetActive (true);
		UISoundInfo.Set (!SoundSystem.soundEffects.isMute);
		UIMusicInfo.Set (!SoundSystem.soundBGs.isMute);

		SUGame.Get<SUCrossPromotion> ().ShowOnUI (true);
		SUGame.Get<SUAnalytics> ().LogScreen ("Home Screen");
	}

	public override void Close ()
	{
		base.Close ();

		mainObj.SetActive (false);
	}

	public void OpenHelpPanel ()
	{
		UISystem.OpenPanel<PanelHelp> ();
	}

	public void OpenWorldPanel ()
	{
		UISystem.OpenPanel<PanelWorld> ();
	}

	public void OpenGameplay ()
	{
		// LoadHighestLevel is called on the panel instance that OpenPanel returns, so the level
		// loads into the panel just opened.
		UISystem.OpenPanel<PanelGameplay> ().LoadHighestLevel ();
	}

	public void ButtonConnectFacebook ()
	{
		UISystem.ShowPopup<PopupLoginFacebook> ();
	}

	public void ButtonCoins ()
	{
		UISystem.ShowPopup<PopupIAP> ();
	}

	public void ButtonShop ()
	{
		UISystem.ShowPopup<PopupBuyItems> ();
	}

	public void ToggleSound ()
	{
		SoundSystem.soundEffects.Toggle ();

		UISoundInfo.Set (!SoundSystem.soundEffects.isMute);
	}

	public void ToggleMusic ()
	{
		SoundSystem.soundBGs.Toggle ();

		UIMusicInfo.Set (!SoundSystem.soundBGs.isMute);
	}
}
