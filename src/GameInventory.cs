/*
 * Exposes the coins and bomb count kept in the local profile. Each setter writes the profile,
 * raises its change event if anything is subscribed, and saves the profile. Purchase checks are
 * passed to the profile.
 */
using UnityEngine;

public delegate void OnValueChanged (int value);

public class GameInventory
{
	public event OnValueChanged OnCoinChanged;
	public event OnValueChanged OnBombChanged;

	public int coins
	{
		get { return ProfileSystem.localProfile.coins; }
		// Each assignment raises the event, if anything is subscribed, and saves the profile.
		set
		{
			ProfileSystem.localProfile.coins = value;
			OnCoinChanged?.Invoke (value);
			ProfileSystem.localProfile.SaveProfile ();
		}
	}

	public int bombs
	{
		get { return ProfileSystem.localProfile.bombCount; }
		set
		{
			// As with coins, every assignment saves the profile, even when the value is unchanged.
			ProfileSystem.localProfile.bombCount = value;
			OnBombChanged?.Invoke (value);
			ProfileSystem.localProfile.SaveProfile ();
		}
	}

	public bool isEnoughPurchase (int value)
	{
		return ProfileSystem.localProfile.isEnoughPurchase (value);
	}
}
