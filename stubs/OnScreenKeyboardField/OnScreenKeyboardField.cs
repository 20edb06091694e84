// Stand-in for the OnScreenKeyboardField input plug-in: holds the field's text and the callbacks for
// when the player closes the keyboard (no keyboard opens here, so they are not called).
using System;
using UnityEngine;

public class OnScreenKeyboardField : MonoBehaviour
{
    public string text = string.Empty;
    Action done;

    public void AddDoneCallback(Action callback) { done += callback; }
    public void RemoveDoneCallback(Action callback) { done -= callback; }
    public void SetText(string value) { text = value; }
}
