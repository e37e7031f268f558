using UnityEngine;
using TMPro;

public class FreezerDoor : MonoBehaviour
{
    public GameObject UI;
    public bool insideFreezer;
    public bool Done;
    public AudioSource sound;
    public TextMeshProUGUI Interactext;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // This is one-shot. GameManagerGas reads Done to advance the quest.
        if (insideFreezer && Input.GetKeyDown(KeyCode.E) && Done == false)
        {
            UI.SetActive(false);
            sound.Play();
            Done = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && Done == false)
        {
            UI.SetActive(true);
            insideFreezer = true;
            Interactext.text = "Open";
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // After opening, exit no longer hides the UI; Update already hid it when Done was set.
        if (other.CompareTag("Player") && Done == false)
        {
            UI.SetActive(false);
            insideFreezer = false;
        }
    }
}
