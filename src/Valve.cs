/*
 * On the first E press inside this trigger, runs a one-time sequence. It hides the prompt,
 * triggers the "Close" animation and valve sound, swaps Dog1 for Dog2, and plays dogAudio, waiting
 * for it to finish. It then calls npc.Go and activates nextTrigger. Most references are
 * null-checked, so a missing one only skips its step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class Valve : MonoBehaviour
{
    [Header("UI Settings")]
    public GameObject UI;
    public TextMeshProUGUI text;

    [Header("Valve Settings")]
    public Animator anim;
    public AudioSource valveAudio;
    public bool inside;
    public bool Done;

    [Header("Dog Settings")]
    public GameObject Dog1;
    public GameObject Dog2;
    public AudioSource dogAudio;

    [Header("NPC Settings")]
    public EnemyNPC npc;
    public GameObject nextTrigger;

    void Update()
    {
        if (inside && Input.GetKeyDown(KeyCode.E) && !Done)
        {
            StartCoroutine(ValveSequence());
        }
    }

    IEnumerator ValveSequence()
    {
        // Set on the first line, before any yield, so E presses in later frames cannot start a
        // second copy of the sequence.
        Done = true;

        // --- 1. Basic Visual Updates ---
        if (UI != null) UI.SetActive(false);

        // --- 2. Animation & Audio ---
        if (anim != null) anim.SetTrigger("Close");
        if (valveAudio != null) valveAudio.Play();

        // --- 3. Swap the Dogs ---
        if (Dog1 != null) Dog1.SetActive(false);
        if (Dog2 != null) Dog2.SetActive(true);

        // --- 4. Pause for Dog Audio ---
        if (dogAudio != null)
        {
            // The 0.1 s pause comes before the isPlaying poll. With no dogAudio, the sequence goes
            // straight on to npc.Go.
            dogAudio.Play();

            // Wait a tiny frame to ensure isPlaying is true
            yield return new WaitForSeconds(0.1f);

            // Wait until the audio source is no longer playing
            while (dogAudio.isPlaying)
            {
                yield return null;
            }
        }

        // --- 5. Resume & Transition ---
        // This code waits for the dog to finish before running
        if (npc != null)
        {
            npc.Go();
            Debug.Log("Silence achieved. NPC is now hunting.");
        }
        else
        {
            Debug.LogError("NPC Reference is missing on the Valve script!");
        }

        nextTrigger.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && Done == false)
        {
            if (UI != null) UI.SetActive(true);
            if (text != null) text.text = "Close";
            inside = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Unlike entry, exit ignores Done, so leaving always hides the prompt and clears inside.
        if (other.CompareTag("Player"))
        {
            if (UI != null) UI.SetActive(false);
            inside = false;
        }
    }
}
