/*
 * Swings the object forever. move_target tips it to local x 90 after 2 seconds, and its oncomplete
 * calls move_back, which returns it to x 10 after 5 seconds and calls move_target again.
 */
using UnityEngine;

public class MoveTarget : MonoBehaviour {

    // Use this for initialization
    void Start () {
        move_target();
	}

    void move_target() {
        iTween.RotateTo(gameObject, iTween.Hash("x", 90, "time", 1, "delay", 2, "islocal", true, "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "move_back", "oncompletetarget", gameObject));
    }
    void move_back() {
        iTween.RotateTo(gameObject, iTween.Hash("x", 10, "time", 1, "delay", 5, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "move_target", "oncompletetarget", gameObject));
    }
}
