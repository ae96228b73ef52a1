/*
 * Lose popup. Show plays an ad through SUAdmob, stops the background music, plays the lose sound
 * and titles the popup with the one-based level, so session level 4 shows "Levels 5". Restart
 * replays the level in the gameplay panel, and Map returns to the world panel; each closes the
 * popup first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupLose : sAnimatePopup
{
	[SerializeField]
	private Text levelTitle;

	[SerializeField]
	private string loseSound;

	[SerializeField]
	private Text coinText;

	protected override void Start ()
	{
		base.Start ();
	}

	public override void Show ()
	{
		base.Show ();

		SUGame.Get<SUAdmob> ().ShowIads ();

		SoundSystem.soundBGs.Stop ();
		SoundSystem.soundEffects.PlaySoundEffect (loseSound, 1.0f);

		levelTitle.text = string.Format ("Levels {0}", GameSystem.Gameplay.gameSession.Level + 1);

		SUGame.Get<SUAnalytics> ().LogScreen ("Lose Screen Level " + (GameSystem.Gameplay.gameSession.Level + 1));
	}

	public void Restart ()
	{
		Close ();
		UISystem.OpenPanel<PanelGameplay> ().Restart ();
	}

	public void Map ()
	{
		Close ();
		UISystem.OpenPanel<PanelWorld> ();
	}
}
