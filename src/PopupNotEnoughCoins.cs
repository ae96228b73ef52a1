/*
 * Warning popup whose Start hides the add-coin button and shows the OK button. GetMoreCoins closes
 * it and opens the coin store.
 */
using UnityEngine;

public class PopupNotEnoughCoins : sPopup
{
	[SerializeField]
	private GameObject buttonAddCoin;

	[SerializeField]
	private GameObject buttonOk;

	protected override void Start ()
	{
		base.Start ();

		buttonAddCoin.SetActive (false);
		buttonOk.SetActive (true);

	}

	public void GetMoreCoins ()
	{
		Close ();

		UISystem.ShowPopup<PopupIAP> ();
	}
}
