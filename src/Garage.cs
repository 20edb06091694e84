/*
 * Drives the garage view. While nothing touches it, the camera pivot spins about its local Y axis
 * at rotationSpeed degrees per second. A touch stops that spin, and horizontal pointer drags turn
 * the pivot by swipeSensitivity degrees per pixel instead. SetCar swaps the shown car model under
 * carHolder. The touch handlers expect the order TouchDown, TouchDrag, TouchUp, because each drag
 * is measured from the position stored by the call before it.
 */
using UnityEngine;

public class Garage : MonoBehaviour
{

	private Vector3 pointerPosition;
	private bool blockRotation;
    private GameObject carModel;
	public GameObject garageCamera;
	public float rotationSpeed;
	public float swipeSensitivity;
	public Animation carBuyAnimation;
	public GameObject carHolder;
    public AudioSource unlockSound;


	public Garage()
    { 
    }

	void Update ()
    {
        if(!blockRotation)
        {
			Vector3 buff = garageCamera.transform.localRotation.eulerAngles;
			buff.y += rotationSpeed * Time.deltaTime;
			Quaternion rot = garageCamera.transform.localRotation;
			rot.eulerAngles = buff;
			garageCamera.transform.localRotation = rot;
        }
	}

	public void Show()
	{
		garageCamera.SetActive(true);
			
    }

    public void Close()
	{
		garageCamera.SetActive(false);
    }

	public void SetCar(int index)
	{
        // Only one model is kept: the old one is destroyed before the copy at index in
        // CarHolder.instance.carModelsGarage is made, so index must be a valid position in that
        // list.
        if (carModel != null)
        {
            Destroy(carModel);
        }
        GameObject go = Instantiate(CarHolder.instance.carModelsGarage[index]);
        go.name = "Car_garage";
        carModel = go;
		carModel.transform.parent = carHolder.transform;
		carModel.transform.localPosition = Vector3.zero;
		carModel.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
	}

	public void TouchDown()
	{
		blockRotation = true;
		pointerPosition = Input.mousePosition;
	}

	public void TouchUp()
	{
		blockRotation = false;
	}

	public void TouchDrag()
	{
		Vector3 mousePosition = Input.mousePosition;
		// Example: a pointer moving from x=100 to x=130 with swipeSensitivity 0.5 adds 15 degrees.
		// Storing mousePosition afterwards makes each drag step relative to the previous one.
		float xMove = mousePosition.x - pointerPosition.x;
		Vector3 buff = garageCamera.transform.localRotation.eulerAngles;
		buff.y += xMove * swipeSensitivity;
		Quaternion rot = garageCamera.transform.localRotation;
		rot.eulerAngles = buff;
		garageCamera.transform.localRotation = rot;
		pointerPosition = mousePosition;
	}
}
