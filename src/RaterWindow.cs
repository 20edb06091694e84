/*
 * Shows a rating prompt over a blur and blocks input on it for 1.5 seconds. It then passes the
 * chosen option to StandardRater and closes.
 */
using MIVEFEN.Rater.Standard;
using UnityEngine;
using UnityEngine.UI;

public class RaterWindow : MonoBehaviour
{
    public BlockRaycaster block;
    public void Show()
    {
        GameController.Instance.addBlurOnWindow();
        gameObject.SetActive(true);
        block.Block(1.5f);
    }

    public void RateOption(int option)
    {
        switch (option)
        {
            case 0:
                StandardRater.Instance.NoAction();
                break;
            // Options 1 and 2 also set the ShowRater flag to true, and option 0 does not. Any
            // other value only closes the window.
            case 1:
                StandardRater.Instance.LowAction();
                PlayerPrefsController.SetBool("ShowRater", true);
                break;
            case 2:
                StandardRater.Instance.HighAction();
                PlayerPrefsController.SetBool("ShowRater", true);
                break;
            default:
                break;
        }
        gameObject.SetActive(false);
        GameController.Instance.removeBlurOnWindow();
    }
}
