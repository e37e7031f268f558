using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameManagerGas : MonoBehaviour
{
    public bool Tanken;
    public bool EnteredGas;
    public bool Energy;
    public bool npc;
    public bool sound;

    private bool tankenObjectiveStarted;
    private bool enteredGasObjectiveStarted;
    private bool energyObjectiveStarted;
    private bool npcObjectiveStarted;
    private bool soundObjectiveStarted;

    public GasPump gaspump;
    public GasDoor gasdoor;
    public FreezerDoor freezerdoor;
    public DialogueNPC dialogueNPC;
    public MainTrigger mainTrigger;

    public GameObject QuestUI;
    public TextMeshProUGUI quest;

    public GameObject MainTrigger;

    public float fadeDuration = 3f;
    private Coroutine currentFadeRoutine;

    void Start()
    {
        SetNewObjective("Go fill up your car");
    }

    void Update()
    {
        // CHECK 1: Gas Pump
        // This will only run ONCE when the pump is finished
        if (gaspump.Done == true && !tankenObjectiveStarted)
        {
            Tanken = true;
            tankenObjectiveStarted = true; // Mark as finished
            SetNewObjective("Go pay");     // Trigger the new text
        }

        // CHECK 2: Gas Door
        if (gasdoor.FirsTimeOpen == true && !enteredGasObjectiveStarted)
        {
            EnteredGas = true;
            enteredGasObjectiveStarted = true;
            SetNewObjective("Take an energy drink");
        }

        // CHECK 3: Freezer Door
        if (freezerdoor.Done == true && !energyObjectiveStarted)
        {
            Energy = true;
            energyObjectiveStarted = true;
            SetNewObjective("Go pay");
        }

        // CHECK 4: dialogue with npc
        if (dialogueNPC.Done == true && !npcObjectiveStarted)
        {
            npc = true;
            npcObjectiveStarted = true;
            SetNewObjective("Go in the car");
            // MainTrigger is only activated after the NPC talk. Its done flag is read in the next
            // check.
            MainTrigger.SetActive(true);

        }

        // CHECK 5: Main trigger.
        if (mainTrigger.done == true && !soundObjectiveStarted)
        {
            sound = true;
            soundObjectiveStarted = true;
            SetNewObjective("Check the sound...");
        }


    }

    // Change the text and trigger the fade-out effect
    public void SetNewObjective(string newText)
    {
        // If a fade was already happening, stop it to prevent conflicts
        if (currentFadeRoutine != null)
        {
            StopCoroutine(currentFadeRoutine);
        }

        // Enable the UI and reset alpha back to 1 (solid)
        QuestUI.SetActive(true);
        quest.text = newText;

        Color c = quest.color;
        quest.color = new Color(c.r, c.g, c.b, 1f);

        // Start the slow fade effect
        currentFadeRoutine = StartCoroutine(FadeTextToZeroAlpha());
    }

    // The Coroutine that slowly changes the alpha value over time
    public IEnumerator FadeTextToZeroAlpha()
    {
        // Colour is captured after the alpha reset, so r, g and b are kept while alpha runs from 1
        // to 0.
        Color originalColor = quest.color;
        float elapsed = 0f;

        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            // After 1.5s out of 3, for example, the alpha is 0.5.
            float newAlpha = Mathf.Lerp(1f, 0f, elapsed / fadeDuration);

            // Update only the alpha channel
            quest.color = new Color(originalColor.r, originalColor.g, originalColor.b, newAlpha);
            yield return null;
        }

        // Ensure it ends perfectly at 0 alpha
        quest.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
        currentFadeRoutine = null;
    }
}
