using UnityEngine;

public class FootstepManager : MonoBehaviour
{
    [Header("Audio Source")]
    public AudioSource footstepSource;

    [Header("Settings")]
    public float stepInterval = 0.5f;
    public float rayDistance = 1.2f;
    public float minVelocity = 1.5f; // Prevents steps if walking into a wall

    [Header("Floor Sounds")]
    public AudioClip tileClip;
    public AudioClip gravelClip;

    private float stepTimer;
    private CharacterController controller;

    private void Start()
    {
        controller = GetComponent<CharacterController>();
    }

    private void Update()
    {
        // Calculate horizontal speed
        Vector3 flatVelocity = new Vector3(controller.velocity.x, 0, controller.velocity.z);
        float currentSpeed = flatVelocity.magnitude;

        // Only count down the timer if the player is grounded...
        // ...AND actually moving faster than our walking threshold.
        if (controller.isGrounded && currentSpeed > minVelocity)
        {
            stepTimer -= Time.deltaTime;

            if (stepTimer <= 0)
            {
                CheckFloorAndPlaySound();
                // Resetting to the interval rather than adding it drops any overshoot, so steps
                // land at least 0.5s apart.
                stepTimer = stepInterval;
            }
        }
        else
        {
            // TRICK: If the player stops moving or hits a wall, we keep the 
            // timer pinned at a small positive value. This means the very next time 
            // they press 'W', they will hear a footstep almost instantly!
            if (!controller.isGrounded || currentSpeed <= 0.1f)
            {
                stepTimer = 0.1f;
            }
        }
    }

    private void CheckFloorAndPlaySound()
    {
        RaycastHit hit;
        // Start ray from just above feet to avoid self-collision
        Vector3 rayOrigin = transform.position + (Vector3.up * 0.1f);

        if (Physics.Raycast(rayOrigin, Vector3.down, out hit, rayDistance))
        {
            string surfaceTag = hit.collider.tag;

            // Surfaces with any other tag play nothing.
            if (surfaceTag == "Tiles")
            {
                PlaySound(tileClip, 0.8f, 0.9f, 1.1f);
            }
            else if (surfaceTag == "Gravel")
            {
                PlaySound(gravelClip, 0.6f, 0.8f, 1.0f);
            }
        }
    }

    private void PlaySound(AudioClip clip, float vol, float minPitch, float maxPitch)
    {
        if (clip == null) return;

        footstepSource.pitch = Random.Range(minPitch, maxPitch);
        footstepSource.PlayOneShot(clip, vol);
    }
}
