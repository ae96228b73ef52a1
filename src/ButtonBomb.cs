/*
 * Bomb button that mirrors the inventory's bomb count through OnBombChanged and spends one only
 * when a bomb is held and the cannon accepts it; AddBomb opens the buy popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBomb : MonoBehaviour 
{
	[SerializeField] Text bombText;

	void Start()
	{
		GameSystem_Gameplay_gameInventory_OnBombChanged(GameSystem.Gameplay.gameInventory.bombs);
		GameSystem.Gameplay.gameInventory.OnBombChanged += GameSystem_Gameplay_gameInventory_OnBombChanged;
	}

	void GameSystem_Gameplay_gameInventory_OnBombChanged (int value)
	{
		bombText.text = value + "";
	}

	public void UseBomb()
	{
        GameInventory gInv = GameSystem.Gameplay.gameInventory;
        if (gInv.bombs <= 0)
        {
            return;
        }

		bool canUse = GameSystem.Gameplay.Get<BubbleCannon>().CanEquipBomb();
        // A refused equip costs no bomb.
        if(canUse)
            gInv.bombs--;
    }

    public void AddBomb()
    {
        UISystem.ShowPopup<PopupBuyItems>();
    }
}
