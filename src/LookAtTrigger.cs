using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using System.Collections;

public class LookAtTrigger : MonoBehaviour
{
    [Header("Detection")]
    public Camera playerCamera;
    public float maxDistance = 15f;

    [Header("UI References")]
    public Image blackPanel;
    public TextMeshProUGUI gameLogoText;

    [Header("Audio Sources")]
    public AudioSource scareStinger;
    public AudioSource buildupMusic;

    [Header("Timings")]
    public float delayBeforeLogo = 1.5f;
    public float logoFadeDuration = 5f;
    public float bufferAfterMusic;

    [Header("Events")]
    public UnityEvent onSequenceComplete;

    private bool _hasTriggered = false;

    void Start()
    {
        // Force UI elements to be invisible/black on frame zero
        blackPanel.color = new Color(0, 0, 0, 0);
        gameLogoText.color = new Color(gameLogoText.color.r, gameLogoText.color.g, gameLogoText.color.b, 0);
    }

    void Update()
    {
        if (_hasTriggered) return;

        // The frustum test runs first as a cheap rejection, and the ray then confirms the object
        // is actually centred and not hidden behind something.
        if (IsVisible() && IsLookingAt())
        {
            StartCoroutine(ExecuteCinematicSequence());
        }
    }

    private bool IsVisible()
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(playerCamera);
        // This needs a Collider on the same object. The centre ray must also hit that same
        // transform, so a child collider would not count.
        return GeometryUtility.TestPlanesAABB(planes, GetComponent<Collider>().bounds);
    }

    private bool IsLookingAt()
    {
        RaycastHit hit;
        Ray centerRay = playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

        if (Physics.Raycast(centerRay, out hit, maxDistance))
        {
            if (hit.transform == transform)
            {
                return true;
            }
        }
        return false;
    }

    private IEnumerator ExecuteCinematicSequence()
    {
        // Set before any yield so Update cannot start the sequence twice in the same frame.
        _hasTriggered = true;

        // --- STEP 1: INSTANT BLACKOUT ---
        // The scare audio/moment happens first with the screen already black
        blackPanel.color = Color.black;

        if (scareStinger) scareStinger.Play();

        // Small pause so the player "sees" the monster moment
        yield return new WaitForSeconds(delayBeforeLogo);

        // --- STEP 2: START MUSIC & TEXT ---
        if (buildupMusic) buildupMusic.Play();

        // --- STEP 3: FADE LOGO ONLY ---
        float elapsed = 0f;
        while (elapsed < logoFadeDuration)
        {
            elapsed += Time.deltaTime;
            // n goes above 1 on the last frame. The line after the loop clamps the alpha to
            // exactly 1.
            float n = elapsed / logoFadeDuration;

            // Text fades in slowly over black
            gameLogoText.color = new Color(gameLogoText.color.r, gameLogoText.color.g, gameLogoText.color.b, n);

            yield return null;
        }

        // Ensure text is 100% visible
        gameLogoText.color = new Color(gameLogoText.color.r, gameLogoText.color.g, gameLogoText.color.b, 1f);

        // WAIT: Keep the text on screen until music stops
        if (buildupMusic != null)
        {
            // Wait until the audio source is technically finished
            while (buildupMusic.isPlaying)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(bufferAfterMusic);

        // --- STEP 4: COMPLETION ---
        OnCinematicFinished();
    }

    private void OnCinematicFinished()
    {
        Debug.Log("Music finished. Loading Scene 2.");
        // Listeners run before the load, which happens right after within this call.
        onSequenceComplete?.Invoke();

        // USE THE BUILD INDEX: 
        // If Scene 2 is built into the game, this will work.
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }
}
