/*
 * Tutorial popup that picks one object from the tutorials array by id. SetTutorial or OpenTutorial
 * stores the level mark, and Show hides the previous tutorial and activates the match. Ids in the
 * array are one higher than the mark, so mark 0 finds id 1. With no match the popup closes itself
 * at once. Closing waits for the end of the frame before running the base close.
 */
using UnityEngine;
using System.Collections;
using static Utils;

public class PopupTutorial : sPopup
{
	[System.Serializable]
	private class TutorialInfo
	{
		public int id;
		public GameObject obj;
	}

	[SerializeField]
	private TutorialInfo[] tutorials;

	private GameObject currentTutorial;

	[SerializeField]
	private string buttonSound;
	private int tutorialId;

	public void SetTutorial (int levelMark)
	{
		this.tutorialId = levelMark;
	}

	public void OpenTutorial (int levelMark)
	{
		this.tutorialId = levelMark;
	}

	public override void Show ()
	{
		base.Show ();

		TutorialInfo tutorialInfo = GetTutorialById (this.tutorialId);
		if (currentTutorial != null) {
			currentTutorial.SetActive (false);
			currentTutorial = null;
		}

		if (tutorialInfo != null) {
			currentTutorial = tutorialInfo.obj;
			currentTutorial.SetActive (true);

		} else {
			ForceClose ();
		}
	}

	TutorialInfo GetTutorialById (int id)
	{
		id++;
		foreach (TutorialInfo item in this.tutorials) {
			if (item.id == id) {
				return item;
			}
		}
		return null;
	}

	public override void ForceClose ()
	{
		StartCoroutine (_Close ());
	}

	IEnumerator _Close ()
	{
		yield return Yielder.waitForEndOfFrame;
		// No click sound when the popup closed itself, with no tutorial shown.
		if (currentTutorial != null)
			SoundSystem.soundEffects.PlaySoundEffect (buttonSound, 1.0f);
		base.ForceClose ();
	}
}
