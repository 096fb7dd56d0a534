// Stand-in for 2D Toolkit (tk2d): text meshes, the clipped sprite and buttons. The host taps a
// button in place of a touch.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour { public string text = ""; }

public class tk2dClippedSprite : MonoBehaviour { public Rect ClipRect; }

public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName;
    /// <summary>Sent with the message, for one that takes a value.</summary>
    public object value;

    /// <summary>A touch: sends the message only while the button is enabled.</summary>
    public void Tap()
    {
        if (enabled) targetObject.SendMessage(messageName, value);
    }
}
