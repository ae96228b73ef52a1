using UnityEngine;
using Billing;

/// <summary>
/// Coin-pack purchase entry points; a pack's coins are added when the store answers paid.
/// </summary>
public class InappPurchase :BaseThirdParty
{
    public override void Init()
    {
        Store.Init();
    }

    void Buy(int coins)
    {
        if (Store.Buy("coins_" + coins))
            GameSystem.Gameplay.gameInventory.coins += coins;
    }

    public void Buy40Coin()
    {
        Buy(40);
    }

	public void Buy150Coin()
	{
		Buy(150);
	}

	public void Buy350Coin()
	{
		Buy(350);
	}

	public void Buy900Coin()
	{
		Buy(900);
	}

	public void Buy2000Coin()
	{
		Buy(2000);
	}

	public void Buy3600Coin()
	{
		Buy(3600);
	}
}
