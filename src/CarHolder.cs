/*
 * A scene singleton that holds car, garage, traffic and nitro effect prefabs. Awake overwrites the
 * static instance, and GetCarModel picks a traffic prefab by the index that OpponentCarContainer
 * returns.
 */
using UnityEngine;

public class CarHolder : MonoBehaviour {
    public static CarHolder instance;

    public GameObject[] carModels;
    public GameObject[] carModelsGarage;
    public GameObject[] carTraffic;

    public GameObject cashCar;

    public GameObject nitroPipePrefab;
    public GameObject nitroGroundFlarePrefab;
    public GameObject nitroVerticalFlarePrefab;
    public GameObject nitroFXAroundCarPrefab;

    void Awake() {
        instance = this;
    }

    public GameObject GetCarModel () {
        return carTraffic[OpponentCarContainer.Instance.GetCarModelIndex()];
    }
}
