/*
 * Lets the player make three escalating offers at this trigger once Inventory reports the knife
 * picked up. Each E press inside plays the slash sound, sets the world text and opens a dialogue.
 * The deposit1 and deposit2 flags, set in the first and second dialogue callbacks, choose which
 * stage runs. The third stage sets activated and calls npc.Go from its callback.
 */
using UnityEngine;
using TMPro;

public class Offer : MonoBehaviour
{
    [Header("UI")]
    public GameObject interactionPrompt;
    public TextMeshProUGUI UItext;
    public TextMeshPro text;

    public GameObject red;

    public DialogueManager dialogueManager;
    [TextArea]
    public string message1 = "Forty bucks. Stay safe out there.";
    [TextArea]
    public string message2 = "Forty bucks. Stay safe out there.";
    [TextArea]
    public string message3 = "Forty bucks. Stay safe out there.";

    public EnemyNPC npc;

    public AudioSource slash;

    public Inventory inv;

    public bool canSlice;
    public bool inside;
    public bool activated;
    public bool deposit1;
    public bool deposit2;

    private void Start()
    {
    }

    private void Update()
    {
        // canSlice only ever latches to true here; until then OnTriggerEnter shows no prompt and
        // inside stays false, so E presses do nothing.
        if (inv.KnifePickedUp == true)
        {
            canSlice = true;
        }

        // Stages by flags: both false gives "50g" and message1, deposit1 alone true gives "150g"
        // and message2, and both true gives "200g" and message3.
        if (inside && Input.GetKeyDown(KeyCode.E) && !activated && deposit1 == false)
        {
            Debug.Log("Work");
            text.text = "50g";
            slash.Play();

            interactionPrompt.SetActive(false);
            dialogueManager.StartDialogue(message1, () =>
            {
                // CODE HERE RUNS AFTER THE DIALOGUE CLOSES
                interactionPrompt.SetActive(true);
                // Setting the flag here rather than beside the key press makes the next stage
                // depend on this dialogue's callback having run.
                deposit1 = true;
            });
        }

        if (inside && Input.GetKeyDown(KeyCode.E) && !activated && deposit1 == true && deposit2 == false)
        {
            Debug.Log("Work");
            text.text = "150g";
            slash.Play();

            interactionPrompt.SetActive(false);
            dialogueManager.StartDialogue(message2, () =>
            {
                // CODE HERE RUNS AFTER THE DIALOGUE CLOSES
                interactionPrompt.SetActive(true);
                deposit2 = true;
            });
        }
        if (inside && Input.GetKeyDown(KeyCode.E) && !activated && deposit1 == true && deposit2 == true)
        {
            // Set at once, not in the callback, because every stage requires !activated, so no
            // further E press reaches any stage.
            activated = true;
            Debug.Log("Work");
            text.text = "200g";
            slash.Play();

            interactionPrompt.SetActive(false);
            dialogueManager.StartDialogue(message3, () =>
            {
                // CODE HERE RUNS AFTER THE DIALOGUE CLOSES
                npc.Go();
            });
        }

        // Re-applied every frame so the prompt label follows the stage when a callback flips a
        // flag while the player is still inside.
        if (activated == false && deposit1 == true  && deposit2 == false)
        {
            UItext.text = "Offer more";
        }

        if (activated == false && deposit1 == true && deposit2 == true)
        {
            UItext.text = "Offer more...";
        }
    }

    private void OnTriggerEnter(Collider other)    
    {
        if (other.CompareTag("Player") && canSlice && deposit1 == false && activated == false)
        {
            interactionPrompt.SetActive(true);
            inside = true;
            UItext.text = "Offer";
        }
        if (other.CompareTag("Player") && canSlice && deposit1 == true && deposit2 == false && activated == false)
        {
            interactionPrompt.SetActive(true);
            inside = true;
            UItext.text = "Offer more";
        }
        if (other.CompareTag("Player") && canSlice && deposit1 == true && deposit2 == true && activated == false)
        {
            interactionPrompt.SetActive(true);
            inside = true;
            UItext.text = "Offer more...";
        }
    }    
    private void OnTriggerExit(Collider other)    
    {
        if (other.CompareTag("Player") && canSlice)
        {
            interactionPrompt.SetActive(false);
            inside = false;
        }
    }    
}
