/*
 * Plays the ending once, when the Player-tagged collider enters the trigger. It turns off player
 * control, swings the camera toward lookAtTarget, swaps the mirror material, shows the black
 * character, plays the slash sound, covers the screen in black and loads the credits scene.
 * Everything runs in one coroutine with fixed waits, and isTriggered keeps it from starting twice.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinalMirrorEnd : MonoBehaviour
{
    [Header("Player & Camera")]
    public GameObject playerBody;
    public Camera playerCamera;
    public MonoBehaviour movementScript;
    public MonoBehaviour mouseLookScript; 
    public float lookSpeed = 2f;

    [Header("The Point to Look At")]
    public Transform lookAtTarget; 

    [Header("Ending Assets")]
    public MeshRenderer mirrorRenderer; 
    public Material mirrorMaterial;     
    public GameObject blackCharacter;   
    public Image blackOverlay;          
    public TextMeshProUGUI dialogueText;
    public AudioSource slashAudio; 

    [Header("Settings")]
    public string creditsSceneName = "Credits"; 

    private bool isTriggered = false;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isTriggered)
        {
            isTriggered = true;
            StartCoroutine(ForcedLookSequence());
        }
    }

    IEnumerator ForcedLookSequence()
    {
        // 1. TURN ON ENDING UI
        if (dialogueText != null) 
        {
            dialogueText.gameObject.SetActive(true);
            dialogueText.text = "";
        }

        // 2. DISABLE CONTROLS
        if (movementScript != null) movementScript.enabled = false;
        if (mouseLookScript != null) mouseLookScript.enabled = false;
        
        Cursor.lockState = CursorLockMode.Locked;
        // playerBody must carry a FootstepManager, since the result of GetComponent is used
        // without a check.
        playerBody.GetComponent<FootstepManager>().enabled = false;

        // 3. FORCE THE TURN
        float elapsed = 0f;
        Quaternion startRot = playerCamera.transform.rotation;

        // elapsed is the Slerp fraction; at lookSpeed 2 it reaches 1 in about half a second. The
        // target rotation is worked out again each frame from the camera's current position.
        while (elapsed < 1.0f) 
        {
            Quaternion lockedRotation = Quaternion.LookRotation((lookAtTarget.position - playerCamera.transform.position).normalized);
            // The loop exits as soon as elapsed reaches 1, so the last frame drawn can stop just
            // short of facing the target.
            playerCamera.transform.rotation = Quaternion.Slerp(startRot, lockedRotation, elapsed);
            elapsed += Time.deltaTime * lookSpeed;
            yield return null;
        }

        // 4. TRIGGER EVENTS
        mirrorRenderer.material = mirrorMaterial;
        
        // After the material swap, the character appears 2 s later, the slash and blackout follow
        // 0.7 s after that, and the scene loads 1 s later still.
        yield return new WaitForSeconds(2f);
        blackCharacter.SetActive(true);
        
        yield return new WaitForSeconds(0.7f);
        if (slashAudio != null) slashAudio.Play();

        // An opaque black overlay hides the scene at once, with no fade.
        blackOverlay.color = new Color(0, 0, 0, 1);
        if (dialogueText != null) dialogueText.text = "";

        // 5. TRANSITION
        yield return new WaitForSeconds(1.0f);
        SceneManager.LoadScene(creditsSceneName);
    }
}
