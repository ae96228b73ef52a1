/*
 * Login prompt. Login closes the prompt and starts Facebook.Account login. The completed and
 * failed events subscribed in Start open a success or fail popup and close this one. ForceClose
 * only hides the prompt. The success and fail popups add nothing to sPopup.
 */
using UnityEngine;

public class PopupLoginFacebook : sPopup
{
	protected override void Start ()
	{
		base.Start ();
		Facebook.Account.OnLoginCompleted += facebook_OnLoginCompleted;
		Facebook.Account.OnLoginFailed += facebook_OnLoginFailed;
	}

	public override void Show ()
	{
		base.Show ();

	}

	public override void ForceClose ()
	{
		base.Hide ();
	}

	public void Login ()
	{
		Close ();
		Facebook.Account.Login ();
	}

	void facebook_OnLoginFailed ()
	{
		UISystem.ShowPopup<PopupLoginFail> ();
		UISystem.ClosePopup (this);
	}

	void facebook_OnLoginCompleted ()
	{
		UISystem.ShowPopup<PopupLoginSuccess> ();
		UISystem.ClosePopup (this);
	}

	public void Cancel ()
	{
		Close ();
	}
}

public class PopupLoginFail : sPopup
{

}

public class PopupLoginSuccess : sPopup
{

}
