/*
 * Result popup. SetResult shows either the win object or the lose object. There are two exits:
 * next level, which opens the gameplay panel and loads the next game, and restart, which restarts
 * the gameplay panel fetched from UISystem.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupGameResult : sPopup
{
	public GameObject winObj;
	public GameObject loseObj;

	public Button fbAds_button;
	public Text fbAds_Title;
	public Text fbAds_SocialContent;
	public Image fbAds_CoverImage;
	public Image fbAds_IconImage;
	public Text fbAds_buttonText;
	public GameObject facebookAdsSprite;

	protected override void Start ()
	{
		base.Start ();
	}

	public override void Show ()
	{
		base.Show ();
	}

	public void NextLevel ()
	{
		Close ();
		UISystem.OpenPanel<PanelGameplay> ().LoadNextGame ();
	}

	public void Restart ()
	{
		Close ();
		UISystem.GetPanel<PanelGameplay> ().Restart ();
	}

	public void SetResult (bool isWin)
	{
		if (isWin) {
			winObj.SetActive (true);
			loseObj.SetActive (false);
		} else {
			winObj.SetActive (false);
			loseObj.SetActive (true);
		}

	}
}
