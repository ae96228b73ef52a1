using UnityEngine;

/// <summary>
/// Coin-pack purchase entry points; every method is empty.
/// </summary>
public class InappPurchase :BaseThirdParty
{
    public override void Init()
    {
        
    }

    public void Buy40Coin()
    {
    }

	public void Buy150Coin()
	{
	}

	public void Buy350Coin()
	{
	}

	public void Buy900Coin()
	{
	}

	public void Buy2000Coin()
	{
	}

	public void Buy3600Coin()
	{
	}
}
