/*
 * Level map panel. Its world object stays hidden until Open, which shows it, moves the main camera
 * to the world behaviour, plays the map music at volume 0.15, hides cross-promotion and logs the
 * screen. The coin label is filled once in Start and then kept current through the inventory's
 * coin-changed event. The back button returns to the home panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelWorld : sPanel
{
	[SerializeField]
	private GameObject worldObj;

	[SerializeField]
	private string bgSound;

	[SerializeField]
	private Text coinText;

	[SerializeField]
	private GameObject buttonAddMoreCoin;

	protected override void Start ()
	{
		base.Start ();

		worldObj.SetActive (false);

		// Calling the handler directly first makes the label correct before any change event
		// arrives.
		GameSystem_Gameplay_gameInventory_OnCoinChanged (GameSystem.Gameplay.gameInventory.coins);
		GameSystem.Gameplay.gameInventory.OnCoinChanged += GameSystem_Gameplay_gameInventory_OnCoinChanged;
		buttonAddMoreCoin.SetActive (false);
	}

	void GameSystem_Gameplay_gameInventory_OnCoinChanged (int value)
	{
		coinText.text = value.ToString ();
	}

	public override void OnPhysicBackButtonDown ()
	{
		UISystem.OpenPanel<PanelMain> ();
	}

	public override void Open ()
	{
		base.Open ();

		worldObj.SetActive (true);
		CameraBehaviourManager cameraBehaviourManager = Camera.main.GetComponent<CameraBehaviourManager> ();
		cameraBehaviourManager.SwitchBehaviour<WorldCameraBehaviour> ();

		SoundSystem.soundBGs.PlayBackgroundSound (bgSound, 0.15f);

		SUGame.Get<SUCrossPromotion> ().ShowOnUI (false);

		SUGame.Get<SUAnalytics> ().LogScreen ("World Screen");
	}

	public override void Close ()
	{
		base.Close ();

		worldObj.SetActive (false);
	}

	void facebook_OnLoginFailed ()
	{
	}

	void facebook_OnLoginCompleted ()
	{
	}

	public void ButtonInviteFriends ()
	{
		Facebook.Account.InviteFriends ();
	}

	public void MoveBirdToNextPosition ()
	{
		GameSystem.WorldManager.MoveToNextPosition ();
	}

	public void ButtonBuyCoins ()
	{
		UISystem.ShowPopup<PopupIAP> ();
	}
}
