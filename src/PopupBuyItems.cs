/*
 * Shop popup that trades coins for bombs in three fixed bundles: 250 coins for 3, 400 for 6 and
 * 590 for 9. Each purchase is checked against the inventory before coins are taken. The coin label
 * is filled in Start and then follows the coin-changed event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupBuyItems : sPopup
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

	public void Buy3Bombs ()
	{
		GameInventory gameInventory = GameSystem.Gameplay.gameInventory;
		// When the check fails, nothing is deducted and the not-enough-coins popup opens instead.
		// For example, with 300 coins the 3-bomb bundle succeeds and leaves 50, but the 6-bomb
		// bundle does not.
		if (gameInventory.isEnoughPurchase (250)) {
			gameInventory.coins -= 250;
			gameInventory.bombs += 3;
		} else {
			UISystem.ShowPopup<PopupNotEnoughCoins> ();
		}
	}

	public void Buy6Bombs ()
	{
		GameInventory gameInventory = GameSystem.Gameplay.gameInventory;
		if (gameInventory.isEnoughPurchase (400)) {
			gameInventory.coins -= 400;
			gameInventory.bombs += 6;
		} else {
			UISystem.ShowPopup<PopupNotEnoughCoins> ();
		}
	}

	public void Buy9Bombs ()
	{
		GameInventory gameInventory = GameSystem.Gameplay.gameInventory;
		if (gameInventory.isEnoughPurchase (590)) {
			gameInventory.coins -= 590;
			gameInventory.bombs += 9;
		} else {
			UISystem.ShowPopup<PopupNotEnoughCoins> ();
		}
	}
}
