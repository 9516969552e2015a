/*
 * Turns the first touch into camera rotation. Each frame the touch is checked against the UI and
 * the current selection. A touch that is free of both sends the viewport-space movement since the
 * last frame to CameraController.ReceiveInput, then stores the new position. A touch over the UI
 * only updates the stored position, so a later drag starts without a jump.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class MobileInputControl : MonoBehaviour {

    Vector2 prevPos;
    bool isDragging;


    private void Update()
    {
        if (Input.touchCount > 0)
        {
            
            // Touches over UI elements, or made while a UI element is selected, are kept away from
            // the camera.
            if(!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && EventSystem.current.currentSelectedGameObject==null)
            {

                var touch = Input.GetTouch(0);
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        // A new touch only sets the reference point, so it never causes a rotation
                        // on its own.
                        prevPos= Camera.main.ScreenToViewportPoint(touch.position);
                        isDragging = true;
                        break;
                    case TouchPhase.Moved:
                        isDragging = true;
                        // Viewport coordinates span 0 to 1, so a drag across half the screen width
                        // gives x = 0.5, which ReceiveInput turns into 300 degrees at normal
                        // speed.
                        CameraController.instance.ReceiveInput((Vector2)Camera.main.ScreenToViewportPoint(touch.position)-prevPos);
                        prevPos = Camera.main.ScreenToViewportPoint(touch.position);
                        break;
                    case TouchPhase.Stationary:
                        isDragging = true;
                        CameraController.instance.ReceiveInput((Vector2)Camera.main.ScreenToViewportPoint(touch.position)-prevPos);
                        prevPos = Camera.main.ScreenToViewportPoint(touch.position);
                        break;
                    case TouchPhase.Ended:
                        isDragging = false;
                        // The last movement before release is still applied.
                        CameraController.instance.ReceiveInput((Vector2)Camera.main.ScreenToViewportPoint(touch.position) - prevPos);
                        prevPos = Camera.main.ScreenToViewportPoint(touch.position);
                        break;
                    case TouchPhase.Canceled:
                        isDragging = false;
                        CameraController.instance.ReceiveInput((Vector2)Camera.main.ScreenToViewportPoint(touch.position) - prevPos);
                        prevPos = Camera.main.ScreenToViewportPoint(touch.position);
                        break;

                   
                }
            }
            else
            {
                isDragging = false;
                // Keeping the position current here stops a stale delta when the touch moves off
                // the UI.
                prevPos=Camera.main.ScreenToViewportPoint(Input.GetTouch(0).position);
            }
            



            
        }
    }
}
