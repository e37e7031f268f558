/*
 * Makes an NPC speak once and then open a door. Go turns the dot yellow and starts TalkAndFade.
 * When the talk ends, the callback sets Done, plays the door sound, fires the Open trigger and
 * turns the dot green. Go is public and can be called from other scripts; Update also calls it
 * once a Player-tagged collider has entered. isTalking blocks overlapping talks, and Done stops
 * Update from calling Go again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EnemyNPC : MonoBehaviour
{
    [Header("UI References")]
    public GameObject speakParent;
    public Image panelImage;
    public TextMeshProUGUI dialogueTXT;
    
    [Header("Dialogue Settings")]
    [TextArea] public string message = "Forty bucks. Stay safe out there.";
    public float typeSpeed = 0.05f;
    public float visibleTime = 3f;
    public float fadeDuration = 1.5f;
    [Range(0f, 0.5f)] public float pitchRandomness = 0.15f;

    [Header("Custom'")]
    public bool isDoor;
    public Animator anim;
    public Material green;
    public Material yellow;
    public Renderer dot;
    public AudioSource door;

    [Header("Audio")]
    public AudioSource audioSource;
    public AudioClip[] bleeps;

    private bool playerInside = false;
    private bool isTalking = false;
    public bool Done;

    void Update()
    {
        // playerInside is never reset, so after entry this checks every frame; the isTalking and
        // Done tests keep it from restarting the talk.
        if (playerInside  && !isTalking && !Done)
        {
            Go();
        }
    }

    public void Go()
    {
        // The dot turns yellow even when a talk is already running, because StartDialogue only
        // then returns without starting a new one.
        dot.material = yellow;
        StartDialogue(message, () => {
            Done = true;
            door.Play();
            // The Animator must have a trigger parameter named Open for this to change state.
            anim.SetTrigger("Open");
            dot.material = green;
        });
    }

    public void StartDialogue(string text, System.Action onComplete = null)
    {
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

        audioSource.pitch = 0.6f;

        foreach (char c in text.ToCharArray())
        {
            dialogueTXT.text += c;

            if (c != ' ' && bleeps.Length > 0)
            {
                // Base pitch 0.6 plus or minus pitchRandomness, so 0.45 to 0.75 with the default.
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

        panelImage.color = SetAlpha(panelImage.color, 1f);
        dialogueTXT.color = SetAlpha(dialogueTXT.color, 1f);

        speakParent.SetActive(false);
        isTalking = false;

        // The callback runs only after the panel is hidden and isTalking is cleared.
        if (onComplete != null) onComplete.Invoke();
    }

    private Color SetAlpha(Color c, float alpha)
    {
        return new Color(c.r, c.g, c.b, alpha);
    }

    /// <summary>
    /// Nothing clears playerInside when the player leaves the trigger.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInside = true;
        }
    }
}
