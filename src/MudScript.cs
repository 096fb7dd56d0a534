/*
 * Drains a UI fill bar by 0.001 on each physics step the object stays inside a collider tagged
 * Mud, so a full bar empties in about 1000 steps. Once the fill reads 0 during any trigger
 * contact, it calls GamePlayScript.Static.LevelFail, and once stops that call from repeating.
 */
using UnityEngine;
using UnityEngine.UI;

public class MudScript : MonoBehaviour {
    bool onetime;
    public Image filling;
    bool once;

    // Use this for initialization
    void Start () {
        once = false;
        onetime = false;
	}

    void OnTriggerStay(Collider other) {
        if (other.gameObject.tag == "Mud") {
            getDamage();
        }
        if (getHealth() == 0 && !once) {
            GamePlayScript.Static.LevelFail();
            once = true;
        }
    }
    void reset() {
        onetime = false;
    }
    void getDamage()
    {
        filling.fillAmount = filling.fillAmount - 0.001f;
    }
    float getHealth() {
        return filling.fillAmount;
    }
}
