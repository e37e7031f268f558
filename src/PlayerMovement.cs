/*
 * Moves a first-person character each frame. Keyboard axes move it relative to its facing, and
 * gravity builds while it is airborne. Mouse input turns the body and tilts the camera within
 * limits. Awake locks the cursor and sets a low resolution.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour
{
    [Header("Movement Settings")]
    public float walkSpeed = 3f;
    public float gravity = -9.81f;

    [Header("Look Settings")]
    public Camera playerCamera;
    public float mouseSensitivity = 2f;
    public float upperLookLimit = 80f;
    public float lowerLookLimit = -80f;

    private CharacterController _characterController;
    private Vector3 _moveDirection;
    private Vector2 _currentRotation;

    private void Awake()
    {
        _characterController = GetComponent<CharacterController>();
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        
        Screen.SetResolution(320, 240, true);
    }

    private void Update()
    {
        HandleMovement();
        HandleMouseLook();
    }

    private void HandleMovement()
    {
        float curSpeedX = walkSpeed * Input.GetAxis("Horizontal");
        float curSpeedY = walkSpeed * Input.GetAxis("Vertical");
        
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        Vector3 right = transform.TransformDirection(Vector3.right);
        
        // Vertical speed carries over between frames so that gravity can accumulate; the new
        // horizontal input replaces x and z.
        float movementDirectionY = _moveDirection.y;
        _moveDirection = (forward * curSpeedY) + (right * curSpeedX);

        if (!_characterController.isGrounded)
        {
            // With gravity -9.81 at 60 fps, each airborne frame adds about -0.16 to the vertical
            // speed.
            _moveDirection.y = movementDirectionY + (gravity * Time.deltaTime);
        }
        else
        {
            // Landing resets the fall speed to a small steady downward push.
            _moveDirection.y = -1f;
        }

        _characterController.Move(_moveDirection * Time.deltaTime);
    }

    private void HandleMouseLook()
    {
        _currentRotation.x -= Input.GetAxis("Mouse Y") * mouseSensitivity;
        _currentRotation.y += Input.GetAxis("Mouse X") * mouseSensitivity;
        
        // Only pitch is clamped; yaw accumulates without bound.
        _currentRotation.x = Mathf.Clamp(_currentRotation.x, lowerLookLimit, upperLookLimit);

        playerCamera.transform.localRotation = Quaternion.Euler(_currentRotation.x, 0f, 0f);
        
        // Yaw turns the whole body so that movement follows facing, while pitch stays on the
        // camera.
        transform.rotation = Quaternion.Euler(0f, _currentRotation.y, 0f);
    }
}
