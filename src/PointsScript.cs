/*
 * Refreshes the HUD counters every frame. Coins come from PlayerPrefs; world 1 then shows bullets
 * and targets, and other worlds show all seven bird counters, all read from GameManager.Instance.
 * Awake caches the vp_PlayerInventory found in children, and Start publishes this instance through
 * Static and reads each text mesh from its field.
 */
using UnityEngine;
using System;

public class PointsScript : MonoBehaviour {
    [SerializeField]
    public tk2dTextMesh coin_text;
    public tk2dTextMesh bullet_text;
    public tk2dTextMesh target_text;
    public tk2dTextMesh duck_text;
    public tk2dTextMesh sparrow_text;
    public tk2dTextMesh seagull_text;
    public tk2dTextMesh pigeon_text;
    public tk2dTextMesh eagle_text;
    public tk2dTextMesh owl_text;
    public tk2dTextMesh crow_text;
    int points;
    public static PointsScript Static;
    [NonSerialized]
    private vp_PlayerInventory m_Inventory;

    void Awake() {
        m_Inventory = GetComponentInChildren<vp_PlayerInventory>();
    }

    // Use this for initialization
    void Start () {
        Static = this;
        coin_text = coin_text.GetComponent<tk2dTextMesh>();
        bullet_text = bullet_text.GetComponent<tk2dTextMesh>();
        target_text = target_text.GetComponent<tk2dTextMesh>();
        duck_text = duck_text.GetComponent<tk2dTextMesh>();
        sparrow_text = sparrow_text.GetComponent<tk2dTextMesh>();
        seagull_text = seagull_text.GetComponent<tk2dTextMesh>();
        pigeon_text = pigeon_text.GetComponent<tk2dTextMesh>();
        eagle_text = eagle_text.GetComponent<tk2dTextMesh>();
        owl_text = owl_text.GetComponent<tk2dTextMesh>();
        crow_text = crow_text.GetComponent<tk2dTextMesh>();
        // GetInt gives 0 for a missing key, so this writes an explicit 0 in that case.
        if (PlayerPrefs.GetInt("coins") == 0) {
            PlayerPrefs.SetInt("coins", 0);

        }
	}

	// Update is called once per frame
	void Update () {
        // Read every frame, so a coin total written elsewhere shows on the next frame.
        coin_text.text = PlayerPrefs.GetInt("coins").ToString();
        // World 1 shows only bullets and targets. Otherwise all seven bird counters are written,
        // whether or not active_level_wise shows their icons.
        if (GameManager.Instance.world == 1)
        {
            bullet_text.text = GameManager.Instance.total_bullets.ToString();
            target_text.text = GameManager.Instance.targets.ToString();
        }
        else
        {
            duck_text.text = GameManager.Instance.duck.ToString();
            sparrow_text.text = GameManager.Instance.sparrow.ToString();
            seagull_text.text = GameManager.Instance.seagull.ToString();
            pigeon_text.text = GameManager.Instance.pigeon.ToString();
            eagle_text.text = GameManager.Instance.eagle.ToString();
            owl_text.text = GameManager.Instance.owl.ToString();
            crow_text.text = GameManager.Instance.crow.ToString();

        }
	}
}
