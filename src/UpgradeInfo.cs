/*
 * Holds one milestone row's level, name, description and icon widgets.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeInfo : MonoBehaviour
{
    public Text level;
    public LocalizedLabel nameText;
    public Text description;
    public Image buyIcon;
}
