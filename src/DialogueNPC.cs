/*
 * Runs an NPC conversation that only becomes available once the FreezerDoor reports Done. Trigger
 * entry and exit by the Player-tagged collider set playerInside and show or hide the prompt, and
 * Update starts the talk when E is pressed inside. TalkAndFade types the message with low,
 * randomly pitched bleeps, holds it, fades it out, hides the panel and runs the callback, which
 * sets Done and hides the energy object. isTalking prevents overlapping talks, and leaving the
 * trigger stops the coroutine, so its callback does not run.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogueNPC : MonoBehaviour
{
    [Header("UI References")]
    public GameObject speakParent;
    public Image panelImage;
    public TextMeshProUGUI dialogueTXT;

    public GameObject interUI; 
    public TextMeshProUGUI dialogueUI;
    
    [Header("Dialogue Settings")]
    [TextArea] public string message = "Forty bucks. Stay safe out there.";
    public float typeSpeed = 0.05f;
    public float visibleTime = 3f;
    public float fadeDuration = 1.5f;
    [Range(0f, 0.5f)] public float pitchRandomness = 0.15f;
    public FreezerDoor freezer;
    public GameObject energy;

    [Header("Audio")]
    public AudioSource audioSource;
    public AudioClip[] bleeps;

    private bool playerInside = false;
    private bool isTalking = false;

    public bool Done;

    void Update()
    {
        // Check for 'E' key
        if (playerInside && Input.GetKeyDown(KeyCode.E) && !isTalking && freezer.Done)
        {
            // energy stays active for the length of the talk; only the completion callback turns
            // it off.
            energy.SetActive(true);
            interUI.SetActive(false); // Hide the prompt once interaction starts
            StartDialogue(message, () => {
                Debug.Log("The clerk finished talking! Door is now unlocked.");
                Done = true;
                energy.SetActive(false);
            });
        }
    }

    public void StartDialogue(string text, System.Action onComplete = null)
    {
        // A request made during a talk is ignored instead of replacing the current text.
        if (isTalking) return;
        StartCoroutine(TalkAndFade(text, onComplete));
    }

    IEnumerator TalkAndFade(string text, System.Action onComplete)
    {
        isTalking = true;
        speakParent.SetActive(true);
        panelImage.color = SetAlpha(panelImage.color, 1f);
        dialogueTXT.color = SetAlpha(dialogueTXT.color, 1f);
        dialogueTXT.text = "";

        // The base pitch is 0.6; with pitchRandomness 0.15, each bleep plays at a pitch between
        // 0.45 and 0.75.
        audioSource.pitch = 0.6f;

        foreach (char c in text.ToCharArray())
        {
            dialogueTXT.text += c;

            // bleeps.Length is read without a null check, so the array must be assigned.
            if (c != ' ' && bleeps.Length > 0)
            {
                float randomPitch = 0.6f + UnityEngine.Random.Range(-pitchRandomness, pitchRandomness);
                audioSource.pitch = randomPitch;
                audioSource.PlayOneShot(bleeps[UnityEngine.Random.Range(0, bleeps.Length)]);
            }

            yield return new WaitForSeconds(typeSpeed);
        }

        yield return new WaitForSeconds(visibleTime);

        float elapsed = 0f;
        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, elapsed / fadeDuration);
            panelImage.color = SetAlpha(panelImage.color, alpha);
            dialogueTXT.color = SetAlpha(dialogueTXT.color, alpha);
            yield return null;
        }

        // Alpha is reset to 1 so the next talk starts fully visible.
        panelImage.color = SetAlpha(panelImage.color, 1f);
        dialogueTXT.color = SetAlpha(dialogueTXT.color, 1f);

        speakParent.SetActive(false);
        isTalking = false;

        if (onComplete != null) onComplete.Invoke();
    }

    private Color SetAlpha(Color c, float alpha)
    {
        return new Color(c.r, c.g, c.b, alpha);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Both handlers do nothing until freezer.Done is true, so a player who entered before that
        // needs to leave and re-enter before E has any effect.
        if (other.CompareTag("Player") && freezer.Done)
        {
            playerInside = true;
            dialogueUI.text = "Pay"; // Update prompt text
            if (!isTalking) interUI.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && freezer.Done)
        {
            interUI.SetActive(false);
            playerInside = false;
            // Stopping every coroutine cancels the talk mid-way and skips its callback, so
            // isTalking is reset here by hand.
            StopAllCoroutines();
            speakParent.SetActive(false);
            isTalking = false;
        }
    }
}
