using DG.Tweening;
using UnityEngine;

public class Lighting : MonoBehaviour
{

    bool isMousePressed;

    // Start is called before the first frame update
    void Start()
    {
        isMousePressed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isMousePressed = true;
        }else if (Input.GetMouseButtonUp(0))
        {
            isMousePressed = false;
        }
        // The glow only moves while pressed and keeps its last position after release.
        if (isMousePressed)
        {
            var posMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // This replaces the camera-derived z with a fixed depth.
            posMouse.z = -1f;
            transform.position = posMouse;
        }
    }

}
