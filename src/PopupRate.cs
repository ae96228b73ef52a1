/*
 * Popup that asks for a store rating after a win. CheckOpen shows it when the one-based level has
 * reached the configured minimum and the Android rule allows it. Otherwise it shows the win popup
 * directly, with ads only if the minimum was reached. Rate opens the Android URL, stores the rated
 * flag in PlayerPrefs and shows the win popup without ads, while Cancel shows it with ads.
 */
using UnityEngine;

public class PopupRate : sPopup
{
	[SerializeField]
	private string url_android;

	[SerializeField]
	private string url_ios;

	private static string rate_Key = "USER_RATE";

	private bool m_isUserRate;
	public bool isUserRate {
		get{ return m_isUserRate; }

	}

	public void CheckOpen ()
	{
		if (EnoughLevelShowRate ()) {
			if (CanShowRatePopup ()) {
				Show ();
			} else {
				UISystem.ShowPopup<PopupWin> ().SetAdmobShow (true);
			}
		} else {
			UISystem.ShowPopup<PopupWin> ().SetAdmobShow (false);
		}
	}

	protected override void Start ()
	{
		base.Start ();

		m_isUserRate = PlayerPrefs.GetInt (rate_Key) == 1;
	}

	bool EnoughLevelShowRate ()
	{
		return GameSystem.Gameplay.gameSession.Level + 1 >= SUGame.Get<SUCrossPromotion> ().Config.minLevelShowRate;
	}

	bool CanShowRatePopup ()
	{
		int currentLevel = GameSystem.Gameplay.gameSession.Level + 1;
 
		bool result = Android_CanShowRatePopup (currentLevel);
		return result;
	}

	bool Android_CanShowRatePopup (int currentLevel)
	{
		// Qualifies at the minimum level and every tenth level after it, until the player rates.
		// With a minimum of 5, levels 5, 15 and 25 qualify.
		if (!m_isUserRate && currentLevel >= SUGame.Get<SUCrossPromotion> ().Config.minLevelShowRate 
		    && (currentLevel - SUGame.Get<SUCrossPromotion> ().Config.minLevelShowRate) % 10 == 0) {
			return true;
		}
		return false;

	}

	bool IOS_CanShowRatePopup (int currentLevel)
	{
		if (!m_isUserRate && currentLevel >= SUGame.Get<SUCrossPromotion> ().Config.minLevelShowRate) {
			return true;
		}
		return false;
	}

	public void Rate ()
	{
		Application.OpenURL (url_android);
		m_isUserRate = true;
		PlayerPrefs.SetInt (rate_Key, 1);
		PlayerPrefs.Save ();


		Close ();
		UISystem.ShowPopup<PopupWin> ().SetAdmobShow (false);
	}

	public void Cancel ()
	{
		Close ();
		UISystem.ShowPopup<PopupWin> ().SetAdmobShow (true);
	}
}
