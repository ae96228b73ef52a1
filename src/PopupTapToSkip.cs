/*
 * Popup that, on tap, runs the stored callback once, clears it and then closes.
 */
using UnityEngine;

public class PopupTapToSkip : sPopup
{
	private action callback;

	public void SetCallback (action callback)
	{
		this.callback = callback;
	}

	public void TapToClose ()
	{
		if (this.callback != null) {
			this.callback ();
			this.callback = null;
		}

		Close ();
	}
}
