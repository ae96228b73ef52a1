/*
 * Runs the in-game HUD panel. LoadGame resets shot, score, star and duck displays for a level,
 * loads it, and shows its tutorial popup. Score changes only set a target value; Update then
 * counts the shown score and the star slider toward it at a fixed rate. Each star lights up once
 * its threshold is passed. Opening and closing toggle the gameplay object and the banner ad, and
 * bird effects are placed in a 720x1280 space centred on the screen.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using static Utils;

public class PanelGameplay : sPanel 
{
    /// <summary>
    /// Per-star UI references and sound. isAnimated ensures each star fires its effect and sound at
    /// most once per loaded level.
    /// </summary>
    [System.Serializable]
    private class StarInformation
    {
        public RectTransform transform;
        public Image image;
        public StarVisualEffect starFx;

        [System.NonSerialized]
        public bool isAnimated;

        public string sound;
    }

    //for checking highest level
    private int currentLevel;
    public int CurrentLevel { get{ return currentLevel; } }

    [SerializeField]
    private GameObject gameplayObj;

    [SerializeField]
    private Text shotCount;

    [SerializeField]
    private Text score;
    /// <summary>
    /// Holds the "Score: " prefix followed by the current number, and is rewritten in place on each
    /// update.
    /// </summary>
    private StringBuilder scoreBuilder;
    /// <summary>
    /// For "Score: 0" the length is 8, so the index is 7, where the number starts.
    /// </summary>
    private int scoreStartIndex;

    [SerializeField]
    private Text duckRemainingText;

    [SerializeField]
    private Slider starSlider;

    [SerializeField]
    private StarInformation star1;

    [SerializeField]
    private StarInformation star2;

    [SerializeField]
    private StarInformation star3;

    [SerializeField]
    private Sprite star_on;

    [SerializeField]
    private Sprite star_off;

    private int targetScore;
    private float currentShowScore;
    /// <summary>
    /// This is the rate per second shared by the counting score and the star slider.
    /// </summary>
    private float scoreSliderSpeed;

    [SerializeField]
    private string bgSound;

    [SerializeField]
    private string enterLevel;
    
    //duck count
    private int duckCount;

    [SerializeField]
    private Transform birdPosition;

    protected override void Start()
    {
        base.Start();
        gameplayObj.SetActive(false);
        // The initial "0" is the placeholder that UpdateScoreUI strips off and replaces.
        scoreBuilder = new StringBuilder("Score: 0");
        scoreStartIndex = scoreBuilder.Length - 1;
    }

    public override void Open()
    {
        base.Open();
        gameplayObj.SetActive(true);

        CameraBehaviourManager main = Camera.main.GetComponent<CameraBehaviourManager>();
        main.SwitchBehaviour<GameCameraBehaviour> ();




		SUGame.Get<SUAdmob> ().ShowBanner ();
		SUGame.Get<SUCrossPromotion> ().ShowOnUI (false);
 

    }

    public override void Close()
    {
        base.Close();
        gameplayObj.SetActive(false);

		SUGame.Get<SUAdmob> ().HideBanner ();
    }

    /// <summary>
    /// Loads a level and resets the HUD. The later restart, next and highest-level helpers all
    /// route through this method.
    /// </summary>
    public void LoadGame(int level)
    {
        SoundSystem.soundBGs.PlayBackgroundSound(bgSound, 0.15f);
        SoundSystem.soundEffects.PlaySoundEffect(enterLevel);

        //set stuff
        currentLevel = level;
        GameSystem.Gameplay.LoadLevel(level);

        //set score stuff
        currentShowScore = 0;
        targetScore = 0;
        UpdateScoreUI(0);
        //set star stuff
        GameRule rule = GameSystem.Gameplay.gameSession.Rule;
        // Star thresholds are read from the session after LoadLevel(level) has run. The speed is
        // set so that counting from 0 to the three-star value takes about 3 seconds.
        starSlider.maxValue = rule.starMeter_three;
        starSlider.value = 0;
        scoreSliderSpeed = rule.starMeter_three / 3f;

        star1.image.sprite = star_off;
        star1.isAnimated = false;
        star2.image.sprite = star_off;
        star2.isAnimated = false;
        star3.image.sprite = star_off;
        star3.isAnimated = false;

        duckCount = 0;
        UpdateDuckCount();

	UISystem.GetPopup<PopupTutorial>().SetTutorial(currentLevel);
    UISystem.ShowPopup<PopupTutorial>();
		
		// Adds 1 to the level index so the logged level number starts at 1.
		SUGame.Get<SUAnalytics> ().LogScreen ("Gameplay - Level : " + (currentLevel + 1));
    }

    /// <summary>
    /// reload game to the highest level
    /// </summary>
    public void LoadHighestLevel()
    {
        LoadGame(ProfileSystem.localProfile.Profile.data.highestLevel);
    }

    /// <summary>
    /// Load a game at next level
    /// </summary>
    public void LoadNextGame()
    {
        LoadGame(currentLevel + 1);
    }

    /// <summary>
    /// again the current level
    /// </summary>
    public void Restart()
    {
        LoadGame(currentLevel);
    }

    /// <summary>
    /// Left empty, so the physical back button does nothing while this panel handles it.
    /// </summary>
    public override void OnPhysicBackButtonDown()
    {

    }

    
    public void UpdateShotCount()
    {
        GameSession session = GameSystem.Gameplay.gameSession;
        shotCount.text = session.ShotCount.ToString();
    }

    /// <summary>
    /// Shows the given shot value instead of reading it from the session.
    /// </summary>
    public void UpdateShotCountWhenEndGame(int shot)
    {
        shotCount.text = shot.ToString();
    }

    /// <summary>
    /// This only moves the target; the displayed number catches up over several frames in Update.
    /// </summary>
    public void UpdateScore()
    {
        targetScore = GameSystem.Gameplay.gameSession.Score;
    }

    /// <summary>
    /// Removes everything from the number's start index onward and appends the new value; for
    /// example, "Score: 40" becomes "Score: 120".
    /// </summary>
    public void UpdateScoreUI(int scoreInput)
    {
        int nuum = scoreBuilder.Length - scoreStartIndex;
        scoreBuilder.Remove(scoreStartIndex, nuum);
        scoreBuilder.Append(scoreInput.ToString());
        score.text = scoreBuilder.ToString();
    }

    private void Update()
    {
        // The float is truncated before comparing. MoveTowards stops exactly on the target, so the
        // animation ends once both are equal.
        if ((int)currentShowScore != targetScore)
        {
            currentShowScore = Mathf.MoveTowards(currentShowScore, targetScore, scoreSliderSpeed * Time.deltaTime);
            GameRule rule = GameSystem.Gameplay.gameSession.Rule;
            UpdateScoreUI((int)currentShowScore);

            float smooth = starSlider.value;
            smooth = Mathf.MoveTowards(smooth, currentShowScore, scoreSliderSpeed * Time.deltaTime);
            starSlider.value = smooth;

            // Thresholds use a strict greater-than. Each star also checks its isAnimated flag so
            // that effects and sounds fire only once until the next LoadGame.
            if(smooth > rule.starMeter_one && !star1.isAnimated)
            {
                star1.isAnimated = true;
                star1.image.sprite = star_on;
                star1.starFx.StartFX();
                SoundSystem.soundEffects.PlaySoundEffect(star1.sound);
            }

            if (smooth > rule.starMeter_two && !star2.isAnimated)
            {
                star2.isAnimated = true;
                star2.image.sprite = star_on;
                star2.starFx.StartFX();
                SoundSystem.soundEffects.PlaySoundEffect(star2.sound);
            }

            if (smooth > rule.starMeter_three && !star3.isAnimated)
            {
                star3.isAnimated = true;
                star3.image.sprite = star_on;
                star3.starFx.StartFX();
                SoundSystem.soundEffects.PlaySoundEffect(star3.sound);
            }

        }
    }

    public void UpdateDuckCount()
    {
        int max = GameSystem.Gameplay.GridManager.MaxSpecialBubble;
        // Formats the text as collected over maximum, for example "2/5".
        duckRemainingText.text = string.Format("{0}/{1}", duckCount.ToString(), max);
    }

    /// <summary>
    /// Converts a world position to a point in a 720x1280 space centred on the origin, spawns the
    /// bird effect there and sends it toward birdPosition.
    /// </summary>
    public void SpawnBird(Vector3 worldPosition)
    {
        BirdVisualEffect effect = VisualSystem.GetVisualEffectDict<UIVisualDictionary>().GetEffect<BirdVisualEffect>("bird");
        Vector2 vec = Camera.main.WorldToScreenPoint(worldPosition);

        vec.x /= Screen.width;
        vec.y /= Screen.height;

        // After dividing by the screen size, the point is in 0..1; subtracting 0.5 centres it, so
        // the screen centre maps to (0,0) and the top-right corner to (360,640).
        vec.x -= 0.5f;
        vec.y -= 0.5f;

        vec.x *= 720;
        vec.y *= 1280;

        effect.Spawn(vec);
        effect.SetTarget(birdPosition.localPosition);
    }

    public void EarnBird()
    {
        duckCount += 1;
        UpdateDuckCount();
        VisualSystem.GetVisualEffectDict<UIVisualDictionary>().GetEffect<BirdUnlockVisualEffect>("birdUnlock").Spawn(birdPosition.localPosition);
    }

    public void Pause()
    {
        UISystem.ShowPopup<PopupPause>();
    }
}
