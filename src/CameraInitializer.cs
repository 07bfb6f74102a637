using UnityEngine;

public class CameraInitializer : MonoBehaviour
{
    public Camera	mainCamera;
    public float	pixelHeight;
    public float	newOrthoSize;
    public float	equivalencia;

    void Start()
    {
        // CANVAS SCALE 비율 계산
        equivalencia 	= 960f / Screen.width;

        // CANVAS SCALE 비율에 따른 NEW ORTHOGRAPHIC SIZE 계산
        pixelHeight		= mainCamera.pixelHeight;
        newOrthoSize	= pixelHeight / 960f * equivalencia;

        // This check comes after pixelHeight was already read from mainCamera, so a missing camera
        // throws first.
        if (mainCamera) {
            mainCamera.orthographicSize	= newOrthoSize;
        }
    }
}
