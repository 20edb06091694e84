/*
 * Shows a preview car under this object. Show activates the object, then Init destroys any earlier
 * car, spawns the prefab for the id at the local origin and turns on its text mesh.
 */
using UnityEngine;

public class StarterpackCarAnimationController : MonoBehaviour {
    private GameObject spawnedCar;
    public GameObject[] carPrefabs;

    public void Init(int carId) {
        if(spawnedCar != null) {
            Destroy(spawnedCar);
        }
        // Only car ids 3 and 6 have prefabs, in slots 0 and 1.
        if(carId == 3) {
            spawnedCar = (GameObject)Instantiate(carPrefabs[0], transform);
        }else if(carId == 6) {
            spawnedCar = (GameObject)Instantiate(carPrefabs[1], transform);
        }

        spawnedCar.transform.localPosition = Vector3.zero;

        spawnedCar.GetComponent<MenuAnimPrefabCarScript>().textMesh.SetActive(true);
    }

    public void Show(int carId) {
        gameObject.SetActive(true);
        Init(carId);
    }

    public void Close() {
        gameObject.SetActive(false);
    }
}
