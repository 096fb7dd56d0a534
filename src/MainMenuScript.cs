/*
 * Runs the main menu. Start restores time and audio, prepares the interstitial only when
 * first_time is set, and sets crossplatform_mobile. Play swaps selection[0] for selection[1], and
 * Escape or btnExit opens a quit dialog whose Yes quits and whose No closes it.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {
    bool btnPress;
    public GameObject[] selection;
    public GameObject Dialog;

    // Use this for initialization
    void Start () {
        Time.timeScale = 1;
        AudioListener.pause = false;
        if (GameManager.Instance.first_time)
        {
            TsAdsManager.InitializeAdmobInterstitial();
        }
        GameManager.Instance.crossplatform_mobile = true;
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKey(KeyCode.Escape)) {
            btnExit();
        }
    }
    void btnPlay()
    {
        if (!btnPress) {
            selection[0].SetActive(false);
            selection[1].SetActive(true);
        }
    }
    public void btnRate() {
        if (!btnPress) {
            TsAdsManager.RateUs();
        }
    }
    /// <summary>
    /// Setting btnPress blocks Play, Rate and Exit while the dialog is open. btnNo clears it again.
    /// </summary>
    void btnExit() {
        if (!btnPress) {
            Dialog.SetActive(true);
            btnPress = true;
        }
    }
    void btnYes() {
        Application.Quit();
    }
    void btnNo() {
        btnPress = false;
        Dialog.SetActive(false);
    }
}
