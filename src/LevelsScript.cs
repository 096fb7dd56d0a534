/*
 * Drives the level-select screen. Start seeds the saved Level and levelConditions keys with 1 when
 * they read 0, hides one lock per unlocked level, and enables the eight level buttons of the
 * current world. btnLevel records the chosen level and moves the outline to it. btnPlay, if that
 * level is unlocked, disables the buttons, saves the level as levelConditions and loads the
 * gameplay scene asynchronously, and Update then fills the loading bar from the operation's
 * progress.
 */
using UnityEngine;

public class LevelsScript : MonoBehaviour {
    /// <summary>
    /// Assigned by btnPlay. Update reads it only after isOk is set, so it is never read before the
    /// load begins.
    /// </summary>
    public AsyncOperation bar;
    public GameObject[] levelActive;
    public GameObject[] locks;
    public GameObject[] outlines;
    public GameObject[] selection;
    public GameObject[] dots;
    public GameObject loadingMenu;
    public GameObject filling;
    private bool btnPress, isOk;
    int level_num;
   
    // Use this for initialization
    void Start () {
        btnPress = false;
        level_num = 1;
        if (PlayerPrefs.GetInt("Level") == 0)
        {
            PlayerPrefs.SetInt("Level", 1);
        }
        if (PlayerPrefs.GetInt("levelConditions") == 0)
        {
            PlayerPrefs.SetInt("levelConditions", 1);
        }
        // Hides locks[i] for every i below Level. Example: Level 3 hides locks 0 to 2. openLock
        // never raises Level past 16, so sixteen entries cover it.
        for (int i = 0; i < PlayerPrefs.GetInt("Level"); i++)
        {
            locks[i].SetActive(false);
        }
        if (GameManager.Instance.world == 1)
        {
            // World 1 uses buttons 0 to 7 starting at level 1, and world 2 uses buttons 8 to 15
            // starting at level 9.
            for (int i = 0; i < 8; i++)
            {
                levelActive[i].SetActive(true);
            }
            levelActive[0].SetActive(true);
            level_num = 1;
        }
        else if (GameManager.Instance.world == 2) {
            for (int i = 8; i < 16; i++) {
                levelActive[i].SetActive(true);
            }
            levelActive[8].SetActive(true);
            level_num = 9;
        }
    }

    // Update is called once per frame
    void Update () {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        if (isOk) {
            if (bar.isDone) {
                filling.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, 1);
            }
            else {
                // Clips the fill sprite's width to the load progress. Example: progress 0.45 shows
                // 45% of the bar.
                filling.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, bar.progress, 1);
            }
        }
        if (GameManager.Instance.world == 1)
        {
            for (int i = 0; i < 8; i++)
            {
                levelActive[i].SetActive(true);
            }
        }
        else if (GameManager.Instance.world == 2)
        {
            for (int i = 8; i < 16; i++)
            {
                levelActive[i].SetActive(true);
            }
        }
    }
    void btnMenu() {
        Application.LoadLevel("1_Selection");
    }
    void btnLevel(int num)
    {
        level_num = num;
        foreach (GameObject a in outlines)
            a.SetActive(false);
        // num is 1-based, so level 9 lights outlines[8].
        outlines[level_num - 1].SetActive(true);
    }
    void btnPlay()
    {
        // A level above the saved Level is locked, and pressing Play on it does nothing.
        if (!btnPress && level_num <= PlayerPrefs.GetInt("Level")) {
            GameObject.Find("Play").GetComponent<tk2dButton>().enabled = false;
            GameObject.Find("Back").GetComponent<tk2dButton>().enabled = false;
            TsAdsManager.ShowAdmobInterstitial();
            foreach (GameObject a in levelActive)
                a.GetComponent<tk2dButton>().enabled = false;
            PlayerPrefs.SetInt("levelConditions", level_num);
            
            loadingMenu.SetActive(true);
            bar = Application.LoadLevelAsync("2_GamePlay");
            isOk = true;
        }
        
    }
}
