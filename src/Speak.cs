/*
 * Sends a message to the dialogue manager with a callback that invokes onDialogueEnd, either when
 * asked or on the player's first trigger entry.
 */
using UnityEngine;
using UnityEngine.Events;

public class Speak : MonoBehaviour
{
    public DialogueManager dialogueManager;
    public bool hasPlayed;

    [TextArea]
    public string message = "Forty bucks. Stay safe out there.";

    public UnityEvent onDialogueEnd;

    /// <summary>
    /// Uses the parameter, not the message field, and ignores hasPlayed.
    /// </summary>
    public void StartSpeak(string message)
    {
        dialogueManager.StartDialogue(message, () => onDialogueEnd.Invoke());
    }

    private void OnTriggerEnter(Collider other)
    {
        // hasPlayed limits the trigger to one run.
        if (other.CompareTag("Player") && !hasPlayed)
        {
            hasPlayed = true;
            dialogueManager.StartDialogue(message, () => onDialogueEnd.Invoke());
        }
    }
}
