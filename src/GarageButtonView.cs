/*
 * Shows the current car's icon on the garage button at start, treating car IDs as one-based and
 * indexing carIcons at ID minus one.
 */
using DG.Tweening;
using MIVEFEN;
using UnityEngine;
using UnityEngine.UI;

public class GarageButtonView : MonoBehaviour {
    public Image carIcon;

    private void Start() {
        carIcon.sprite = SpriteHolder.instance.carIcons[CarManager.Instance.GetCurrentCarID() - 1];
    }

    /// <summary>
    /// Uses carID directly as the carIcons index, with no one-based offset.
    /// </summary>
    public void SetCarIcon(int carID) {
        carIcon.sprite = SpriteHolder.instance.carIcons[carID];
    }
}
