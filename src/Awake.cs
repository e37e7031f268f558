using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro; // Ensure TextMeshPro is imported

/// <summary>
/// Opening fade from black with logo and sounds, then the wake-up monologue; the player cannot move
/// until it ends.
/// </summary>
public class Awake : MonoBehaviour
{
    [Header("UI References")]
    public Image blackPanel;
    public TextMeshProUGUI gameLogoText;
    public GameObject Player;

    [Header("Audio Sources")]
    public AudioSource awakeSound;
    public AudioSource backgroundMusic;
    public DialogueManager dialogueManager;
    
    [Header("Timings")]
    public float initialDarknessDelay = 1.0f;
    public float fadeOutDuration = 3.0f;

    private void Start()
    {
        // Movement stays disabled until the dialogue callback re-enables it.
        Player.GetComponent<CharacterController>().enabled = false;
        // Ensure the panel is fully black and logo is visible at the start
        blackPanel.color = Color.black;
        
        // Ensure the text holder starts visible
        gameLogoText.color = new Color(gameLogoText.color.r, gameLogoText.color.g, gameLogoText.color.b, 1f);
        
        StartCoroutine(ExecuteAwakeningSequence());
    }

    IEnumerator ExecuteAwakeningSequence()
    {
        // 1. Wait for the initial darkness
        yield return new WaitForSeconds(initialDarknessDelay);

        // 2. Play sounds
        if (awakeSound) awakeSound.Play();
        if (backgroundMusic) backgroundMusic.Play();

        float elapsed = 0f;

        // 3. The "Fade Out" Transition
        while (elapsed < fadeOutDuration)
        {
            elapsed += Time.deltaTime;
            // With a 3 second fade, alpha is 0.5 at 1.5 seconds; it can dip slightly below 0 on
            // the last frame, which the panel deactivation hides.
            float alpha = 1f - (elapsed / fadeOutDuration);

            // Fade the logo out
            gameLogoText.color = new Color(gameLogoText.color.r, gameLogoText.color.g, gameLogoText.color.b, alpha);
            
            // Fade the background out
            blackPanel.color = new Color(0, 0, 0, alpha);

            yield return null;
        }

        // Cleanup visibility
        blackPanel.gameObject.SetActive(false);

        // --- THE TRANSITION POINT ---
        OnSequenceComplete();
    }

    private void OnSequenceComplete()
    {
        Debug.Log("Awakening sequence finished! Starting next phase...");
        dialogueManager.StartDialogue("Ugh... my head is pounding...What happened? I can't... I can't remember anything. Where am I? This doesn't look familiar at all...", () => {
            // Runs only if the dialogue finishes without being replaced by another StartDialogue
            // call.
            Player.GetComponent<CharacterController>().enabled = true;
        });
    }
}
