using UnityEngine;

public class SetCameraMira : MonoBehaviour
{
    private Camera cam;

    // Use this for initialization
    void Start()
    {
        cam = gameObject.camera;
    }

    // Update is called once per frame
    void Update()
    {
        // Sent every frame, so listeners always have the current crosshair camera.
        BaseBehavior.MySendMessage("SetCameraCrosshair", cam, this);
    }
}
