/*
 * Popup shown before a level. It keeps the level to play in curLevel, which starts at the
 * profile's highest level and is replaced by LoadInfoLevel, and it lets the player buy boosters
 * for this run. StartGame closes the popup, loads curLevel in the gameplay panel and then tells
 * the cannon whether the full aim line is active. Show clears the aim-line flag and re-enables
 * both booster buttons, so each purchase is limited to once per showing.
 */
using UnityEngine;
using UnityEngine.UI;
using static Utils;

public class PopupPrestart : sAnimatePopup
{

	[SerializeField]
	private Text levelText;

	[SerializeField]
	private Text coinText;

	[SerializeField]
	private string buttonSound;

	private int curLevel;
	/// <summary>
	/// Set by BuyAimLine, cleared by Show, and read only by StartGame.
	/// </summary>
	private bool activeAimline;
	[SerializeField]
	private Button aimLineButton;
	[SerializeField]
	private Button bombButton;
	protected override void Start ()
	{
		base.Start ();
		GameSystem_Gameplay_gameInventory_OnCoinChanged (GameSystem.Gameplay.gameInventory.coins);
		GameSystem.Gameplay.gameInventory.OnCoinChanged += GameSystem_Gameplay_gameInventory_OnCoinChanged;
		curLevel = ProfileSystem.localProfile.Profile.data.highestLevel;
	}

	void GameSystem_Gameplay_gameInventory_OnCoinChanged (int value)
	{
		coinText.text = value.ToString ();
	}

	public override void Show ()
	{
		base.Show ();

		activeAimline = false;
		aimLineButton.interactable = true;
		bombButton.interactable = true;
		
	}

	public void StartGame ()
	{
		Close ();
		UISystem.OpenPanel<PanelGameplay> ().LoadGame (curLevel);
		GameSystem.Gameplay.Get <BubbleCannon>().ActiveFullRange (activeAimline);
	}

	public void ReturnWorld ()
	{
		Close ();
		SoundSystem.soundEffects.PlaySoundEffect (buttonSound, 1.0f);


	}

	public void LoadInfoLevel (int level)
	{
		curLevel = level;
		// The text is one-based: level 0 displays as "Level 1".
		levelText.text = string.Format ("Level {0}", curLevel + 1);
	}

	public void ReloadLevel ()
	{
		LoadInfoLevel (curLevel);
	}



	public void BuyAimLine ()
	{
		GameInventory gameInventory = GameSystem.Gameplay.gameInventory;
		if (gameInventory.isEnoughPurchase (50)) {

			gameInventory.coins -= 50;
			activeAimline = true;
			aimLineButton.interactable = false;
		} else {
			UISystem.ShowPopup<PopupNotEnoughCoins> ();
		}
	}

	public void BuyBomb ()
	{
		GameInventory gameInventory = GameSystem.Gameplay.gameInventory;
		// The bomb goes into the shared inventory, so it is kept even if the player returns to the
		// map instead of starting.
		if (gameInventory.isEnoughPurchase (100)) {
			gameInventory.coins -= 100;
			bombButton.interactable = false;
			gameInventory.bombs++;
		} else {
			UISystem.ShowPopup<PopupNotEnoughCoins> ();
		}
	}
}
