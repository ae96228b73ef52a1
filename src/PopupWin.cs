/*
 * Win popup. Show stops the music, plays the win sound, redraws the map graphics, awards five
 * coins per star and starts WinAnimation. The animation plays the win message, then shows the
 * panel, counts the score up and pops each star as its mark is passed. Closing plays the disappear
 * clip, then reports to UISystem and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using static Utils;
using UnityEngine.UI;

public class PopupWin : sPopup
{
	[SerializeField]
	private GameObject messageObj;

	[SerializeField]
	private GameObject panelObj;

	[SerializeField]
	private Text levelTitle;

	[SerializeField]
	private Text scoreText;

	[SerializeField]
	private Text coinText;

	#region WinMessage
	[SerializeField]
	[Header("Win Message Animation")]
	private Animator messageObjAnimator;

	[SerializeField]
	private string key_idle;

	[SerializeField]
	private string key_start;

	[SerializeField]
	private string key_end;

	[SerializeField]
	private Image witchImg;

	[SerializeField]
	private Sprite witchWink;

	[SerializeField]
	private Sprite witchNormal;

	[SerializeField]
	private string winSound;

	#endregion
	#region PanelObj
	[SerializeField]
	[Header("PanelObject Animation")]
	private Animator panelObjAnimator;

	[SerializeField]
	private string key_appear;

	[SerializeField]
	private string key_disappear;

	[SerializeField]
	private string buttonSound;

	#endregion

	/// <summary>
	/// Read about 3.3 seconds into WinAnimation (1.8 + 0.1 + 0.3 + 1.1), so callers can set it on
	/// the popup right after it is shown, as PopupRate does.
	/// </summary>
	private bool showAdmob;

	#region Animated Star
	[SerializeField]
	[Header("Animated Stars")]
	private GameObject star1;

	[SerializeField]
	private GameObject star2;

	[SerializeField]
	private GameObject star3;

	[SerializeField]
	[Header("Animated Star Sound")]
	private string starSound1;

	[SerializeField]
	private string starSound2;

	[SerializeField]
	private string starSound3;
	#endregion

	protected override void Start ()
	{
		base.Start ();
	}

	public void SetAdmobShow (bool showAdmob)
	{
		this.showAdmob = showAdmob;
	}

	public override void Show ()
	{
		base.Show ();

		SoundSystem.soundBGs.Stop ();
		SoundSystem.soundEffects.PlaySoundEffect (winSound, 1.0f);

		levelTitle.text = string.Format ("Levels {0}", GameSystem.Gameplay.gameSession.Level + 1);
		// Both the won level and the next one, if any, are redrawn, and the map looks at the next level.
		GameSystem.WorldManager.UpdateScoreGraphicAtLevel (GameSystem.Gameplay.gameSession.Level);
		if (GameSystem.Gameplay.gameSession.Level + 1 < GameSystem.MAX_LEVEL) {
			GameSystem.WorldManager.UpdateScoreGraphicAtLevel (GameSystem.Gameplay.gameSession.Level + 1);
			GameSystem.WorldManager.SetLookingAt (GameSystem.Gameplay.gameSession.Level + 1);
		}
		
		StartCoroutine (WinAnimation ());

		int numStar = GameSystem.Gameplay.gameSession.GetStarCount ();
		// Five coins per star, so three stars add 15. This happens at once, before the stars
		// animate.
		GameSystem.Gameplay.gameInventory.coins += numStar * 5;

		SUGame.Get<SUAnalytics> ().LogScreen ("Win Screen Level " + (GameSystem.Gameplay.gameSession.Level + 1));
	}

	IEnumerator WinAnimation ()
	{
		messageObj.SetActive (true);
		panelObj.SetActive (false);


		messageObjAnimator.Play (key_start);
		yield return Yielder.GetTimeYielder (1.8f);
		witchImg.sprite = witchWink;
		yield return Yielder.GetTimeYielder (0.1f);
		witchImg.sprite = witchNormal;

		yield return Yielder.GetTimeYielder (0.3f);
		messageObjAnimator.Play (key_end);
		yield return Yielder.GetTimeYielder (1.1f);

		bool showrate = false;

		if (showAdmob) {
			Debug.Log ("Show Admob");
			SUGame.Get<SUAdmob> ().ShowIads ();
		}

		yield return Yielder.GetTimeYielder (0.5f);
		messageObj.SetActive (false);
		// Stars are hidden and the score text reset before the panel appears, so each star can
		// scale in as the count passes it.
		scoreText.text = string.Format ("Your Score : {0}", 0);
		star1.SetActive (false);
		star2.SetActive (false);
		star3.SetActive (false);
		panelObj.SetActive (true);
		panelObjAnimator.Play (key_appear);
		// Waits one frame so the state info belongs to the appear clip.
		yield return Yielder.waitForEndOfFrame;
		// The wait equals the layer-0 clip length, so counting starts once the appear clip ends.
		float time = panelObjAnimator.GetCurrentAnimatorStateInfo (0).length;
		yield return Yielder.GetTimeYielder (time);

		float currentScore = 0;
		int targetScore = GameSystem.Gameplay.gameSession.Score;
		GameRule rule = GameSystem.Gameplay.gameSession.Rule;
		// At 4000 points per second, a score of 10000 counts up in about 2.5 seconds whatever the
		// frame rate. Mathf.Min stops the count exactly on the target, and with a score of 0 the
		// loop never runs.
		float scoreIncreasePerSec = 4000.0f;
		int oneStarMarkPoint = rule.starMeter_one;
		int twoStarMarkPoint = rule.starMeter_two;
		int threeStarMarkPoint = rule.starMeter_three;
		bool animatedOneStar = false;
		bool animatedTwoStar = false;
		bool animatedThreeStar = false;
		while (currentScore < targetScore) {
			currentScore = Mathf.Min (currentScore + scoreIncreasePerSec * Time.deltaTime, targetScore);
			scoreText.text = string.Format ("Score : {0}", (int)currentScore);
			// A star pops only when the count is strictly above its mark. With marks 1000, 2000
			// and 3000 and a score of 2500, two stars appear; a score of exactly 2000 pops only
			// the first.
			if (!animatedOneStar && currentScore > oneStarMarkPoint) {
				animatedOneStar = true;
				StartCoroutine (AnimatedStar (star1));
				SoundSystem.soundEffects.PlaySoundEffect (starSound1, 1.0f);
			}

			if (!animatedTwoStar && currentScore > twoStarMarkPoint) {
				animatedTwoStar = true;
				StartCoroutine (AnimatedStar (star2));
				SoundSystem.soundEffects.PlaySoundEffect (starSound2, 1.0f);
			}

			if (!animatedThreeStar && currentScore > threeStarMarkPoint) {
				animatedThreeStar = true;
				StartCoroutine (AnimatedStar (star3));
				SoundSystem.soundEffects.PlaySoundEffect (starSound3, 1.0f);
			}
			
			yield return Yielder.waitForEndOfFrame;
		}

		// The final text shows the exact score.
		scoreText.text = string.Format ("Score : {0}", targetScore);

		if (showrate) {
			
		}

	}

	/// <summary>
	/// Scales the star from zero to double size over about 0.4 s (speed 2.5), then back to normal
	/// size over about 0.2 s (speed 5). Vector3.Lerp clamps time values past 1.
	/// </summary>
	IEnumerator AnimatedStar (GameObject star)
	{
		star.SetActive (true);
		Transform tf = star.transform;
		Vector3 fromScale = Vector3.zero;
		Vector3 toScale = Vector3.one * 2.0f;

		float time = 0;
		float timeIncreaseSpeed = 2.5f;

		while (time < 1.0f) {
			time += timeIncreaseSpeed * Time.deltaTime;
			tf.localScale = Vector3.Lerp (fromScale, toScale, time);
			yield return Yielder.waitForEndOfFrame;
		}
		time = 0;
		timeIncreaseSpeed = 5.0f;
		fromScale = tf.localScale;
		toScale = Vector3.one;
		while (time < 1.0f) {
			time += timeIncreaseSpeed * Time.deltaTime;
			tf.localScale = Vector3.Lerp (fromScale, toScale, time);
			yield return Yielder.waitForEndOfFrame;
		}
	}

	public void NextLevel ()
	{
		Close ();
		UISystem.OpenPanel<PanelWorld> ();
		// The world panel is fetched after it opens, so the bird moves on the active map.
		UISystem.GetPanel<PanelWorld> ().MoveBirdToNextPosition ();
	}

	public void Replay ()
	{
		Close ();
		UISystem.OpenPanel<PanelGameplay> ().Restart (); 
	}

	public override void ForceClose ()
	{
		// Replaces the base close so the disappear clip plays first. The coroutine needs this
		// object to be active when it starts.
		StartCoroutine (WaitAndDisappear ());
	}

	private IEnumerator WaitAndDisappear ()
	{
		panelObjAnimator.Play (key_disappear);
		yield return Yielder.waitForEndOfFrame;
		// Clip length plus a 0.2 s margin. The frame wait before it makes the state info refer to
		// the disappear clip.
		float time = panelObjAnimator.GetCurrentAnimatorStateInfo (0).length + 0.2f;
		yield return Yielder.GetTimeYielder (time);
		UISystem.PopupCloseCallback (this);
		this.gameObject.SetActive (false);
	}
}
