/*
 * Pause popup. Show freezes game time by setting Time.timeScale to 0 and sets the sound and music
 * images, and ForceClose sets the scale back to 1. Replay and Map end the session with false
 * before leaving. The toggles flip a channel and then redraw its image.
 */
using UnityEngine;
using static Utils;

public class PopupPause : sPopup
{
	[SerializeField]
	private GroupUIImageInfo UISoundInfo;

	[SerializeField]
	private GroupUIImageInfo UIMusicInfo;

	public override void Show ()
	{
		base.Show ();
		// Game time stays stopped at scale 0 until ForceClose runs.
		Time.timeScale = 0.0f;

		UISoundInfo.Set (!SoundSystem.soundEffects.isMute);
		UIMusicInfo.Set (!SoundSystem.soundBGs.isMute);

		Debug.Log ("Show Popup Paused");
	}

	public override void ForceClose ()
	{
		base.ForceClose ();

		Time.timeScale = 1.0f;
	}

	public void Replay ()
	{
		GameSystem.Gameplay.gameSession.EndSession (false);


		Close ();
		// The prestart popup offers the level being played, and the map opens beneath it.
		UISystem.ShowPopup<PopupPrestart> ().LoadInfoLevel (GameSystem.Gameplay.gameSession.Level);
		UISystem.OpenPanel<PanelWorld> ();
	}

	public void Resume ()
	{
		Close ();
	}

	public void Map ()
	{
		GameSystem.Gameplay.gameSession.EndSession (false);
		Close ();
		UISystem.OpenPanel<PanelWorld> ();
	}

	public void ToggleSound ()
	{
		SoundSystem.soundEffects.Toggle ();

		UISoundInfo.Set (!SoundSystem.soundEffects.isMute);
	}

	public void ToggleMusic ()
	{
		SoundSystem.soundBGs.Toggle ();

		UIMusicInfo.Set (!SoundSystem.soundBGs.isMute);
	}
}
