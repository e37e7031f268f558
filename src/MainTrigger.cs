/*
 * Runs once, on the player's first entry. It swaps barrel1 for barrel2, shows news and endTrigger,
 * and plays scarySound. After the clip's length it opens a dialogue whose close callback sets
 * done, which GameManagerGas polls to post its "Check the sound..." objective.
 */
using System.Collections;
using UnityEngine;

public class MainTrigger : MonoBehaviour
{
    public DialogueManager dialogueManager;
    public bool hasTriggered = false;
    public bool done;
    public GameObject barrel1;
    public GameObject barrel2;
    public GameObject news;
    public GameObject endTrigger;

    [Header("Audio")]
    public AudioSource audioSource; // Drag your AudioSource here
    public AudioClip scarySound;   // Drag your audio file here

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && hasTriggered == false)
        {
            // Set before the coroutine starts so a later entry cannot replay the sound or reopen
            // the dialogue.
            hasTriggered = true;
            StartCoroutine(PlaySoundThenDialogue());
            barrel1.SetActive(false);
            barrel2.SetActive(true);
            news.SetActive(true);
            endTrigger.SetActive(true);
        }
    }

    IEnumerator PlaySoundThenDialogue()
    {
        // 1. Play the sound effect
        audioSource.PlayOneShot(scarySound);

        // 2. Wait for the duration of the clip
        yield return new WaitForSeconds(scarySound.length);

        // 3. Start the dialogue
        dialogueManager.StartDialogue("What was that... I should go check, it sounded like from behind the gas station", () =>
        {
            Debug.Log("Dialogue finished! Now the player is scared.");
            done = true;
        });
    }
}
