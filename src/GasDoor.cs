using UnityEngine;

public class GasDoor : MonoBehaviour
{
    public Animator Door1;
    public Animator Door2;
    public bool FirsTimeOpen;
    public GasPump gas;
    public AudioSource sound;
    public DialogueManager dialogueManager;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        // The doors only work after refuelling. Before that the player cannot enter.
        if (other.CompareTag("Player") && gas.Done == true)
        {
            sound.Play();
            Door1.SetTrigger("Open");
            Door2.SetTrigger("Open");


            // The dialogue plays on the first entry only. FirsTimeOpen also advances the quest in
            // GameManagerGas.
            if (!FirsTimeOpen)
            {
                FirsTimeOpen = true;
                dialogueManager.StartDialogue("I think I should buy an energy drink...", () =>
                {
                    // CODE HERE RUNS AFTER THE DIALOGUE CLOSES
                    Debug.Log("Dialogue finished! Bool is now true.");
                });
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Close uses the same pump gate, so open and close triggers stay paired.
        if (other.CompareTag("Player") && gas.Done == true)
        {
            Door1.SetTrigger("Close");
            Door2.SetTrigger("Close");
        }
    }
}
