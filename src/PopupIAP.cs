/*
 * Coin store popup. Each buy method hands one fixed coin pack to the InappPurchase service from
 * ThirdPartySystem, which performs the purchase. Only Test changes the balance here, adding 40
 * coins straight to the inventory. The coin label is filled in Start and then follows the
 * coin-changed event.
 */
using UnityEngine;
using UnityEngine.UI;
using static Utils;

public class PopupIAP : sPopup
{
	[SerializeField]
	private Text coinText;

	protected override void Start ()
	{
		base.Start ();

		GameSystem_Gameplay_gameInventory_OnCoinChanged (GameSystem.Gameplay.gameInventory.coins);
		GameSystem.Gameplay.gameInventory.OnCoinChanged += GameSystem_Gameplay_gameInventory_OnCoinChanged;
	}

	void GameSystem_Gameplay_gameInventory_OnCoinChanged (int value)
	{
		coinText.text = value.ToString ();
	}


	public void Buy40Coins ()
	{
		ThirdPartySystem.Get<InappPurchase> ().Buy40Coin ();
	}

	public void Buy150Coins ()
	{
		ThirdPartySystem.Get<InappPurchase> ().Buy150Coin ();
	}

	public void Buy350Coins ()
	{
		ThirdPartySystem.Get<InappPurchase> ().Buy350Coin ();
	}

	public void Buy900Coins ()
	{
		ThirdPartySystem.Get<InappPurchase> ().Buy900Coin ();
	}

	public void Buy2000Coins ()
	{
		ThirdPartySystem.Get<InappPurchase> ().Buy2000Coin ();
	}

	public void Buy3600Coins ()
	{
		ThirdPartySystem.Get<InappPurchase> ().Buy3600Coin ();
	}

	public void Test ()
	{
		GameSystem.Gameplay.gameInventory.coins += 40;
	}
}
