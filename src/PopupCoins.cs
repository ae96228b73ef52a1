/*
 * Popup that lists ways to earn coins as a vertical stack of entry objects. Show hides the rate,
 * login and install entries whose PlayerPrefs flag is 1. Each button hides its own entry, and
 * three of them store the flag first so the entry stays hidden on later shows. After any change,
 * RecalculatePosition restacks the visible entries from the top and resizes the root to fit them.
 * The login flag is set only by the login-completed handler subscribed in Start, not by the login
 * button itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupCoins : sPopup
{
	[SerializeField]
	private RectTransform root;

	[SerializeField]
	private float dist;

	[SerializeField]
	private GameObject obj_rateApp;

	[SerializeField]
	private GameObject obj_loginFB;

	[SerializeField]
	private GameObject obj_installApp;

	[SerializeField]
	private GameObject obj_VungleAds;

	[SerializeField]
	private GameObject obj_AdColonyAds;

	[SerializeField]
	private GameObject obj_UnityAds;

	/// <summary>
	/// PlayerPrefs keys; a stored value of 1 keeps the matching entry hidden.
	/// </summary>
	string key_rateApp = "RateApp";
	string key_LoginFB = "LoginFB";
	string key_installApp = "installApp";
	
	protected override void Start ()
	{
		base.Start ();
		Facebook.Account.OnLoginCompleted += PopupCoins_OnLoginCompleted;
	}

	public override void Show ()
	{
		base.Show ();

		// A missing key reads as 0, so on first run each of these three entries is shown.
		if (PlayerPrefs.GetInt (key_rateApp) == 1) {
			obj_rateApp.SetActive (false);
		} else {
			obj_rateApp.SetActive (true);
		}

		if (PlayerPrefs.GetInt (key_LoginFB) == 1) {
			obj_loginFB.SetActive (false);
		} else {
			obj_loginFB.SetActive (true);
		}

		if (PlayerPrefs.GetInt (key_installApp) == 1) {
			obj_installApp.SetActive (false);
		} else {
			obj_installApp.SetActive (true);
		}

		RecalculatePosition ();
	}

	/// <summary>
	/// Entries are placed in a fixed order, starting at the local origin, with each visible one
	/// dist units below the previous. With dist 100 and only the login entry and the second ad
	/// entry visible, they land at y 0 and y -100, and the root height becomes 200.
	/// activeInHierarchy also counts an entry as hidden when a parent is inactive.
	/// </summary>
	private void RecalculatePosition ()
	{
		Vector3 initPos = Vector3.zero;
		Vector3 dirDistance = Vector3.down * dist;
		int count = 0;
		if (obj_rateApp.activeInHierarchy) {
			obj_rateApp.transform.localPosition = initPos;

			initPos += dirDistance;
			count++;
		}

		if (obj_loginFB.activeInHierarchy) {
			obj_loginFB.transform.localPosition = initPos;

			initPos += dirDistance;
			count++;
		}


		if (obj_installApp.activeInHierarchy) {
			obj_installApp.transform.localPosition = initPos;

			initPos += dirDistance;
			count++;
		}

		if (obj_VungleAds.activeInHierarchy) {
			obj_VungleAds.transform.localPosition = initPos;

			initPos += dirDistance;
			count++;
		}

		if (obj_AdColonyAds.activeInHierarchy) {
			obj_AdColonyAds.transform.localPosition = initPos;

			initPos += dirDistance;
			count++;
		}

		if (obj_UnityAds.activeInHierarchy) {
			obj_UnityAds.transform.localPosition = initPos;

			initPos += dirDistance;
			count++;
		}

		Vector2 sizeDelta = root.sizeDelta;
		sizeDelta.y = count * dist;
		root.sizeDelta = sizeDelta;
	}

	public void ButtonRateApp ()
	{
		Debug.Log ("Rate App");
		PlayerPrefs.SetInt (key_rateApp, 1);
		PlayerPrefs.Save ();
		obj_rateApp.SetActive (false);

		RecalculatePosition ();
	}

	public void ButtonLoginFB ()
	{
		Facebook.Account.Login ();
	}

	void PopupCoins_OnLoginCompleted ()
	{
		PlayerPrefs.SetInt (key_LoginFB, 1);
		PlayerPrefs.Save ();
		obj_loginFB.SetActive (false);

		RecalculatePosition ();
	}


	public void ButtonInstallApp ()
	{
		Debug.Log ("Install app");
		PlayerPrefs.SetInt (key_installApp, 1);
		PlayerPrefs.Save ();
		obj_installApp.SetActive (false);

		RecalculatePosition ();
	}

	public void ButtonVungleAds ()
	{
		obj_VungleAds.SetActive (false);

		RecalculatePosition ();
	}

	public void ButtonAdColonyAds ()
	{
		obj_AdColonyAds.SetActive (false);

		RecalculatePosition ();
	}

	public void ButtonUnityAds ()
	{
		obj_UnityAds.SetActive (false);

		RecalculatePosition ();
	}
}
