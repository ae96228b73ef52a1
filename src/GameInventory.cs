using UnityEngine;

public delegate void OnValueChanged (int value);

public class GameInventory
{
	public event OnValueChanged OnCoinChanged;
	public event OnValueChanged OnBombChanged;

	public int coins
	{
		get { return ProfileSystem.localProfile.coins; }
		// Each assignment raises the event and saves the profile; the event throws if nothing is
		// subscribed.
		set
		{
			ProfileSystem.localProfile.coins = value;
			OnCoinChanged (value);
			ProfileSystem.localProfile.SaveProfile ();
		}
	}

	public int bombs
	{
		get { return ProfileSystem.localProfile.bombCount; }
		set
		{
			ProfileSystem.localProfile.bombCount = value;
			OnBombChanged (value);
			ProfileSystem.localProfile.SaveProfile ();
		}
	}

	public bool isEnoughPurchase (int value)
	{
		return ProfileSystem.localProfile.isEnoughPurchase (value);
	}
}
