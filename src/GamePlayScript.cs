/*
 * Runs one gameplay level. Start reads the saved levelConditions key to pick the world and the
 * time limit, Update counts the clock down, and the round ends through a timeout, LevelFail or
 * LevelWin. Each of these endings hides the HUD with ColorChangeToZero, opens one of the popups
 * and clears the gun crosshairs. The gameover, win and timeout flags on GameManager.Instance
 * decide which ending may still show its popup, so the first ending to set its flag blocks the
 * others. A finished rewarded ad calls btncontinue, which resets the round state and restores the
 * HUD so the player can try again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class GamePlayScript : MonoBehaviour {
    /// <summary>
    /// Seconds left in the round. set_timer overwrites this for levelConditions 1 through 16; any
    /// other level keeps this 10.
    /// </summary>
    private float Count = 10;
    /// <summary>
    /// True while the HUD is hidden. Update only lowers Count while it is false. ColorChangeToZero
    /// sets it and ColorChangeToOne clears it.
    /// </summary>
    [HideInInspector] public bool onetime;

    /// <summary>
    /// Indices used here: 0 pause, 1 fail, 2 win, 3 win on level 16, 4 time over.
    /// </summary>
    public GameObject[] popups;
    /// <summary>
    /// Each entry must carry a SniperScript. set_crosshair and btnResume address indices 0 to 2,
    /// and aim_null walks all of them.
    /// </summary>
    public GameObject[] guns;
    public GameObject[] texts;
    public GameObject[] count_birds;
    public GameObject[] ads_button;
    public GameObject convas;
    public GameObject player;
    public GameObject popup;
    public tk2dTextMesh timer;
    /// <summary>
    /// Entries 0 to 2 are the default crosshairs of guns 0 to 2, and entry 3 is the scoped
    /// crosshair of gun 2, so at least four are needed.
    /// </summary>
    public Texture[] crosshair;
    /// <summary>
    /// Makes the Count &lt; 1 branch in Update run once per timeout. btncontinue clears it so a
    /// later timeout is handled again.
    /// </summary>
    bool timeout_handled;
    string game_id = "YOUR_UNITY_ADS_GAME_ID";
    /// <summary>
    /// Stays true until set_timer has run, which holds the countdown in Update off.
    /// </summary>
    bool timer_unset;
    /// <summary>
    /// Limits showUnityAd to one ad until btncontinue clears it.
    /// </summary>
    bool ad_shown;
    /// <summary>
    /// Set in Start so other scripts such as MudScript can call LevelFail on this instance.
    /// </summary>
    public static GamePlayScript Static;

    void Awake() {
        // LevelWin and btnPause leave Time.timeScale at 0, and that value is global, so a reloaded
        // scene must set it back to 1.
        Time.timeScale = 1;
        Destroy(GameObject.Find("AudioSource"));

    }
    // Use this for initialization
    void Start () {
        Static = this;
        AudioListener.pause = false;
        // Clears the shared end-of-round flags before play. The timeout branch, LevelFail,
        // LevelWin and btnPause all test them.
        GameManager.Instance.gameover = false;
        GameManager.Instance.win = false;
        GameManager.Instance.timeover = false;
        GameManager.Instance.first_time = true;
        timeout_handled = false;
        timer_unset = true;
        ad_shown = false;
        timer = GameObject.Find("Timer").GetComponent<tk2dTextMesh>();
        set_timer();
        // Levels above 8 belong to world 2, where running out of time judges the bird counters
        // instead of showing a time-over popup. Example: levelConditions 12 gives world 2.
        if (PlayerPrefs.GetInt("levelConditions") > 8) {
            GameManager.Instance.world = 2;
        }
        else
            GameManager.Instance.world = 1;
        // Shows the HUD one second after the level starts.
        Invoke("ColorChangeToOne", 1.0f);
        // Unity Ads is initialized only where it is supported. ShowRewardedAd relies on it.
        if (Advertisement.isSupported) {
            Advertisement.Initialize(game_id);
        }
        // Prepares the interstitial that btnMenu later shows, then calls HideAdmob for the
        // duration of play.
        TsAdsManager.InitializeAdmobInterstitial();
        TsAdsManager.HideAdmob();
    }
	
	// Update is called once per frame
	void Update () {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // In world 1, dropping under one second is a time-over. It sets timeover and pauses audio.
        // Unless a win or fail already ended the round, it also shows popup 4 and an ad.
        if (GameManager.Instance.world == 1)
        {
            if (Count < 1 && !timeout_handled) {
                GameManager.Instance.timeover = true;
                AudioListener.pause = true;
                if (!GameManager.Instance.gameover && !GameManager.Instance.win) {
                    ColorChangeToZero();
                    popups[4].SetActive(true);
                    showUnityAd();
                    aim_null();
                }
                // Set even when another ending already ran, so the countdown and this branch stop
                // either way.
                onetime = true;
                timeout_handled = true;
            }
        }
        else if (GameManager.Instance.world == 2){
            // World 2 never sets timeover here. The end of the clock is judged by
            // check_for_level_completion, so it can end in a win.
            if (Count < 1 && !timeout_handled)
            {
                AudioListener.pause = true;
                if (!GameManager.Instance.gameover && !GameManager.Instance.win)
                {
                    ColorChangeToZero();
                    check_for_level_completion();
                }
                onetime = true;
                timeout_handled = true;
            }
        }
        // Runs only once set_timer has finished (timer_unset false) and the HUD is up (onetime
        // false). Example: Count 65.3 shows "01:05".
        if (onetime == false && timer_unset == false) {
            Count -= Time.deltaTime;
            float minutes = Mathf.FloorToInt(Count / 60);
            float seconds = Mathf.FloorToInt(Count % 60);
            timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
	}
    /// <summary>
    /// For levels 9 to 16, wins only if every listed bird counter is 0, then sets the first listed
    /// counter to 1, after which the same test no longer passes. Example: level 10 with duck 0 and
    /// sparrow 0 wins and sets duck to 1, while sparrow 2 fails. Levels 14 and 16 test the same
    /// counters. Any other level value does nothing.
    /// </summary>
    void check_for_level_completion() {
        if (PlayerPrefs.GetInt("levelConditions") == 9) {
            if (GameManager.Instance.duck == 0) {
                GameManager.Instance.duck = 1;
                LevelWin();
            }
            else {
                LevelFail();
            }
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 10) {
            if (GameManager.Instance.duck == 0 && GameManager.Instance.sparrow == 0) {
                GameManager.Instance.duck = 1;
                LevelWin();
            }
            else {
                LevelFail();
            }
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 11) {
            if (GameManager.Instance.duck == 0 && GameManager.Instance.sparrow == 0 && GameManager.Instance.eagle == 0) {
                GameManager.Instance.duck = 1;
                LevelWin();
            }
            else {
                LevelFail();
            }
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 12) {
            if (GameManager.Instance.seagull == 0 && GameManager.Instance.pigeon == 0 && GameManager.Instance.eagle == 0) {
                GameManager.Instance.seagull = 1;
                LevelWin();
            }
            else {
                LevelFail();
            }
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 13) {
            if (GameManager.Instance.seagull == 0 && GameManager.Instance.pigeon == 0 && GameManager.Instance.owl == 0) {
                GameManager.Instance.seagull = 1;
                LevelWin();
            }
            else {
                LevelFail();
            }
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 14) {
            if (GameManager.Instance.eagle == 0 && GameManager.Instance.owl == 0 && GameManager.Instance.crow == 0) {
                GameManager.Instance.eagle = 1;
                LevelWin();
            }
            else {
                LevelFail();
            }
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 15) {
            if (GameManager.Instance.duck == 0 && GameManager.Instance.sparrow == 0 && GameManager.Instance.pigeon == 0) {
                GameManager.Instance.duck = 1;
                LevelWin();
            }
            else {
                LevelFail();
            }
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 16) {
            if (GameManager.Instance.eagle == 0 && GameManager.Instance.owl == 0 && GameManager.Instance.crow == 0) {
                GameManager.Instance.eagle = 1;
                LevelWin();
            }
            else {
                LevelFail();
            }
        }
    }
    /// <summary>
    /// Stores the next level number and reloads this scene, so Start reads the new levelConditions
    /// and set_timer picks its time.
    /// </summary>
    void btnNextLevel() {
        PlayerPrefs.SetInt("levelConditions", PlayerPrefs.GetInt("levelConditions") + 1);
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Audio pauses every time, but the pause popup only opens while no ending has happened.
    /// timeScale 0 makes Time.deltaTime 0, which also freezes the countdown until btnResume.
    /// </summary>
    void btnPause() {
        AudioListener.pause = true;
        if (GameManager.Instance.gameover == false && GameManager.Instance.timeover == false && GameManager.Instance.win == false) {
            ColorChangeToZero();
            popups[0].SetActive(true);
            aim_null();
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Coroutine that sets timeScale to 0 one real second after it starts.
    /// </summary>
    IEnumerator TimeZero() {
        yield return new WaitForSeconds(1);
        Time.timeScale = 0;
    }
    /// <summary>
    /// Shows the interstitial before loading the main menu scene.
    /// </summary>
    void btnMenu() {
        TsAdsManager.VisibleAdmob();
        TsAdsManager.ShowAdmobInterstitial();
        Application.LoadLevel("0_MainMenu");
    }

    void btnReplay() {
        Application.LoadLevel(Application.loadedLevel);
    }
    void btnSelection()
    {
        Application.LoadLevel("1_Selection");
    }
    /// <summary>
    /// Puts back the crosshairs that aim_null cleared. Gun 2 also gets its scoped crosshair from
    /// entry 3.
    /// </summary>
    void set_crosshair() {
        guns[0].GetComponent<SniperScript>().DefaultCrosshair = crosshair[0];
        guns[1].GetComponent<SniperScript>().DefaultCrosshair = crosshair[1];
        guns[2].GetComponent<SniperScript>().DefaultCrosshair = crosshair[2];
        guns[2].GetComponent<SniperScript>().SniperCrosshair = crosshair[3];
    }
    /// <summary>
    /// Undoes btnPause. Time and audio resume, ColorChangeToOne restores the HUD and clears
    /// onetime, and the crosshairs are assigned as in set_crosshair.
    /// </summary>
    void btnResume() {
        Time.timeScale = 1;
        AudioListener.pause = false;
        ColorChangeToOne();
        popups[0].SetActive(false);
        guns[0].GetComponent<SniperScript>().DefaultCrosshair = crosshair[0];
        guns[1].GetComponent<SniperScript>().DefaultCrosshair = crosshair[1];
        guns[2].GetComponent<SniperScript>().DefaultCrosshair = crosshair[2];
        guns[2].GetComponent<SniperScript>().SniperCrosshair = crosshair[3];
    }
    /// <summary>
    /// Brings the HUD back. It clears onetime so the countdown resumes, then shows the world 1
    /// texts or, in world 2, only this level's bird counters. Finally it slides Coins, TimerBg and
    /// Pause from y 4 down to y 1.4 or 1.9 over 0.3 seconds, with Pause moved in local space.
    /// </summary>
    public void ColorChangeToOne() {
        AudioListener.pause = false;
        onetime = false;
        convas.SetActive(true);
        if (GameManager.Instance.world == 1)
        {
            foreach (GameObject a in texts)
                a.SetActive(true);
            
        }
        else
        {
            foreach (GameObject a in texts)
                a.SetActive(false);
            active_level_wise();
        }
            
        iTween.MoveTo(GameObject.Find("Coins"), iTween.Hash("y", 1.4f, "time", 0.3f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(GameObject.Find("TimerBg"), iTween.Hash("y", 1.9f, "time", 0.3f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(GameObject.Find("Pause"), iTween.Hash("y", 1.9f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
    }
    /// <summary>
    /// Shows the counters that check_for_level_completion tests for the same level. In every case
    /// the indices line up as duck 0, sparrow 1, seagull 2, pigeon 3, eagle 4, owl 5, crow 6, so
    /// keep both methods in step when changing a level.
    /// </summary>
    void active_level_wise()
    {
        if (PlayerPrefs.GetInt("levelConditions") == 9)
        {
            count_birds[0].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 10) {
            count_birds[0].SetActive(true);
            count_birds[1].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 11) {
            count_birds[0].SetActive(true);
            count_birds[1].SetActive(true);
            count_birds[4].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 12) {
            count_birds[2].SetActive(true);
            count_birds[3].SetActive(true);
            count_birds[4].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 13) {
            count_birds[2].SetActive(true);
            count_birds[3].SetActive(true);
            count_birds[5].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 14) {
            count_birds[4].SetActive(true);
            count_birds[5].SetActive(true);
            count_birds[6].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 15) {
            count_birds[0].SetActive(true);
            count_birds[1].SetActive(true);
            count_birds[3].SetActive(true);
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 16) {
            count_birds[4].SetActive(true);
            count_birds[5].SetActive(true);
            count_birds[6].SetActive(true);
        }


    }
    /// <summary>
    /// Hides the HUD for a pause or any ending. Setting onetime stops the countdown, and every text
    /// and bird counter is turned off. Coins, TimerBg and Pause are moved up to y 4 with an elastic
    /// ease, reversing ColorChangeToOne.
    /// </summary>
    public void ColorChangeToZero() {
        onetime = true;
        convas.SetActive(false);
        foreach (GameObject a in texts)
            a.SetActive(false);
        foreach (GameObject a in count_birds)
            a.SetActive(false);
        iTween.MoveTo(GameObject.Find("Coins"), iTween.Hash("y", 4f, "time", 0.3f, "easetype", iTween.EaseType.easeOutElastic));
        iTween.MoveTo(GameObject.Find("TimerBg"), iTween.Hash("y", 4f, "time", 0.3f, "easetype", iTween.EaseType.easeOutElastic));
        iTween.MoveTo(GameObject.Find("Pause"), iTween.Hash("y", 4f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutElastic));
    }
    /// <summary>
    /// Finds the object by name for each assignment. The position is set in local space, but the
    /// rotation is set in world space.
    /// </summary>
    void moveDeliveryPoint(string name, Vector3 pos, Vector3 rot) {
        GameObject.Find(name).transform.localPosition = pos;
        GameObject.Find(name).transform.eulerAngles = rot;
    }

    /// <summary>
    /// Pauses audio on every call, but shows an ad only once until btncontinue clears ad_shown.
    /// </summary>
    void showUnityAd() {
        AudioListener.pause = true;
        if (!ad_shown)
        {
            TsAdsManager.ShowUnityAd();
            ad_shown = true;
        }
    }
    /// <summary>
    /// Sets gameover first, then shows the fail popup only if no win or time-over came earlier. It
    /// is reached from check_for_level_completion and from MudScript when the fill bar empties.
    /// </summary>
    public void LevelFail() {
        GameManager.Instance.gameover = true;
        if (!GameManager.Instance.win && !GameManager.Instance.timeover) {
            ColorChangeToZero();
            popups[1].SetActive(true);
            showUnityAd();
            aim_null();
        }
    }
    /// <summary>
    /// Sets win, then, if no fail or time-over came first, shows popup 3 on level 16 or popup 2
    /// otherwise. It unlocks the next level and shows the chart ad. Time stays frozen at 0 until a
    /// scene load, where Awake resets it.
    /// </summary>
    public void LevelWin() {
        GameManager.Instance.win = true;
        if (!GameManager.Instance.gameover && !GameManager.Instance.timeover) {
            ColorChangeToZero();
            if (PlayerPrefs.GetInt("levelConditions") == 16) {
                popups[3].SetActive(true);
            }
            else {
                popups[2].SetActive(true);
            }
            openLock();
            showChart();
            aim_null();
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// Turns off the player's vp_SimpleHUD and clears both crosshairs on every gun. set_crosshair
    /// and btnResume assign the crosshairs again.
    /// </summary>
    void aim_null() {
        player.GetComponent<vp_SimpleHUD>().ShowHUD = false;
        foreach (GameObject a in guns)
        {
            a.GetComponent<SniperScript>().DefaultCrosshair = null;
            a.GetComponent<SniperScript>().SniperCrosshair = null;
        }
            

    }
    /// <summary>
    /// Unlocks one more level only when the level just won is the highest unlocked one and below
    /// 16. Example: Level 5 with levelConditions 5 becomes 6, while replaying level 3 changes
    /// nothing. Whenever Level then reads 8, World is stored as 2.
    /// </summary>
    void openLock()
    {
        if (PlayerPrefs.GetInt("Level") < 16 && PlayerPrefs.GetInt("levelConditions") == PlayerPrefs.GetInt("Level"))
        {
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
        }
        if (PlayerPrefs.GetInt("Level") == 8) {
            PlayerPrefs.SetInt("World", 2);
        }
    }
    /// <summary>
    /// Pauses audio, then shows the ad from TsAdsManager.ShowChartboost.
    /// </summary>
    void showChart()
    {
        AudioListener.pause = true;
        TsAdsManager.ShowChartboost();
    }
    /// <summary>
    /// Seconds allowed per level. Clearing timer_unset lets Update count down once onetime is also
    /// false.
    /// </summary>
    void set_timer()
    {
        // Limits range from 20 to 60 seconds. Only level 8 gets 20.
        if (PlayerPrefs.GetInt("levelConditions") == 1)
        {
            Count = 50;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 2)
        {
            Count = 50;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 3)
        {
            Count = 50;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 4)
        {
            Count = 45;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 5)
        {
            Count = 50;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 6)
        {
            Count = 45;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 7)
        {
            Count = 50;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 8)
        {
            Count = 20;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 9)
        {
            Count = 30;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 10)
        {
            Count = 40;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 11)
        {
            Count = 40;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 12)
        {
            Count = 40;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 13)
        {
            Count = 40;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 14)
        {
            Count = 40;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 15)
        {
            Count = 60;
        }
        else if (PlayerPrefs.GetInt("levelConditions") == 16)
        {
            Count = 45;
        }
        timer_unset = false;
    }
    /// <summary>
    /// Plays the rewardedVideo placement when it is ready and routes the outcome to
    /// HandleShowResult. Otherwise it shows popup for 1.5 seconds, and the Invoke of active_false
    /// hides it again.
    /// </summary>
    public void ShowRewardedAd() {
        if (Advertisement.IsReady("rewardedVideo")) {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else {
            popup.SetActive(true);
            Invoke("active_false", 1.5f);
        }
    }

    void active_false() {
        popup.SetActive(false);
    }
    /// <summary>
    /// Only a finished ad grants a continue. In world 1, timeover is checked before gameover: a
    /// time-over gets btncontinue(1) with 15 more seconds, and a fail gets btncontinue(2) with 3
    /// bullets. World 2 always gets the extra time. Skipped or failed ads only log.
    /// </summary>
    void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (GameManager.Instance.world == 1)
                {
                    if (GameManager.Instance.timeover)
                    {
                        btncontinue(1);
                    }
                    else if (GameManager.Instance.gameover)
                    {
                        btncontinue(2);
                    }
                }
                else
                {
                    btncontinue(1);
                }
                
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    /// <summary>
    /// Reverses an ending. It restores time, clears gameover and timeover, closes the fail and
    /// time-over popups and restores the crosshairs. Resetting onetime, timeout_handled and
    /// ad_shown lets the clock run and a later ending show its popup and ad again. Example: a world
    /// 1 timeout with num 1 resumes the clock at 00:15. With num 2, Count keeps its value.
    /// </summary>
    void btncontinue(int num) {
        Time.timeScale = 1;
        GameManager.Instance.gameover = false;
        GameManager.Instance.timeover = false;
        popups[1].SetActive(false);
        popups[4].SetActive(false);
        set_crosshair();
        onetime = false;
        timeout_handled = false;
        ad_shown = false;
        if (GameManager.Instance.world == 1)
        {
            if (num == 1)
            {
                Count = 15;
            }
            else if (num == 2)
            {
                GameManager.Instance.total_bullets = 3;
            }
        }
        else
        {
            if (num == 1) {
                Count = 15;
            }
        }

        ColorChangeToOne();
        // Repeats the Unity Ads initialization done in Start.
        if (Advertisement.isSupported) {
            Advertisement.Initialize(game_id);
        }
    }
}
