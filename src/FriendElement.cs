/*
 * Write-only properties that copy a row's number, name and score straight into their Text fields.
 * Number is shown through ToString.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendElement : MonoBehaviour {
    public Text number;
    public Text friendName;
    public Text score;

    public Image image;

    public int Number {
        set { number.text = value.ToString(); }
    }

    public string FriendName {
        set { friendName.text = value; }
    }

    public string Score {
        set { score.text = value; }
    }
}
