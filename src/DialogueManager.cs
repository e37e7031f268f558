/*
 * Shows one message at a time in a speech panel. StartDialogue stops any message still running and
 * starts TypeAndFade, which types the text letter by letter with a random beep, holds it, fades
 * panel and text out, hides the panel and then calls the optional callback. currentRoutine is the
 * only shared state, and because a replaced routine is stopped, its callback never runs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogueManager : MonoBehaviour
{
    [Header("UI References")]
    public GameObject speakParent; 
    public Image panelImage;       
    public TextMeshProUGUI interactTXT; 
    
    [Header("Settings")]
    public float typeSpeed = 0.05f; 
    public float visibleTime = 2.0f; 
    public float fadeDuration = 1.5f; 
    [Range(0f, 0.5f)] public float pitchRandomness = 0.15f; // The "Undertale" randomness

    [Header("Audio")]
    public AudioSource audioSource;
    public AudioClip[] typingSounds; // Assign 2-3 different beep clips here

    private Coroutine currentRoutine; 

    public void StartDialogue(string message, System.Action onComplete = null)
    {
        if (currentRoutine != null)
        {
            // The stopped routine may leave the panel half faded, but TypeAndFade resets alpha and
            // text as soon as it starts.
            StopCoroutine(currentRoutine);
        }
        currentRoutine = StartCoroutine(TypeAndFade(message, onComplete));
    }

    IEnumerator TypeAndFade(string message, System.Action onComplete)
    {
        speakParent.SetActive(true);
        panelImage.color = SetAlpha(panelImage.color, 1f);
        interactTXT.color = SetAlpha(interactTXT.color, 1f);
        interactTXT.text = "";

        // --- Typewriter with Undertale Bleeps ---
        foreach (char letter in message.ToCharArray())
        {
            interactTXT.text += letter;

            // Only play sound if it's not a space
            if (typingSounds != null && typingSounds.Length > 0 && letter != ' ')
            {
                PlayRandomBeep();
            }

            // At typeSpeed 0.05, a 100-character message takes about 5 seconds to type, and
            // visibleTime and fadeDuration then add 2 and 1.5 seconds.
            yield return new WaitForSeconds(typeSpeed);
        }

        yield return new WaitForSeconds(visibleTime);

        // --- Fade Out ---
        float elapsed = 0f;
        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            // elapsed / fadeDuration goes from 0 to 1, so alpha falls from 1 to 0; on the last
            // frame the fraction can pass 1, and Lerp clamps it to 0.
            float alpha = Mathf.Lerp(1f, 0f, elapsed / fadeDuration);
            panelImage.color = SetAlpha(panelImage.color, alpha);
            interactTXT.color = SetAlpha(interactTXT.color, alpha);
            yield return null;
        }

        // Final reset
        panelImage.color = SetAlpha(panelImage.color, 1f);
        interactTXT.color = SetAlpha(interactTXT.color, 1f);

        speakParent.SetActive(false);
        // Cleared before the callback, so a StartDialogue called from inside the callback does not
        // stop this routine.
        currentRoutine = null; 

        if (onComplete != null) onComplete.Invoke();
    }

    private void PlayRandomBeep()
    {
        // Pick a random sound from the array
        int randomIndex = UnityEngine.Random.Range(0, typingSounds.Length);
        AudioClip clip = typingSounds[randomIndex];

        // Randomize the pitch so it doesn't sound robotic
        audioSource.pitch = UnityEngine.Random.Range(1f - pitchRandomness, 1f + pitchRandomness);
        
        audioSource.PlayOneShot(clip);
    }

    private Color SetAlpha(Color c, float alpha)
    {
        return new Color(c.r, c.g, c.b, alpha);
    }
}
