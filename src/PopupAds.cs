/*
 * Popup with three buttons, each wired in Start to a method that asks one video-ad provider under
 * VideoAds to play a video. The methods are public, so they can also be called directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupAds : sPopup
{
	[SerializeField]
	private Button buttonVungleAds;

	[SerializeField]
	private Button buttonAdColonyAds;

	[SerializeField]
	private Button buttonUnityAds;

	protected override void Start ()
	{
		base.Start ();

		buttonVungleAds.onClick.AddListener (ShowVungleAds);
		buttonAdColonyAds.onClick.AddListener (ShowAdColonyAds);
		buttonUnityAds.onClick.AddListener (ShowUnityAds);
	}

	public void ShowUnityAds ()
	{
		VideoAds.UnityAds.ShowVideo ();
	}

	public void ShowVungleAds ()
	{
		VideoAds.Vungle.ShowVideo ();
	}

	public void ShowAdColonyAds ()
	{
		VideoAds.AdColony.ShowVideo ();
	}

	public override void Show ()
	{
		base.Show ();
	
	}
}
