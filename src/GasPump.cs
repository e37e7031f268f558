using TMPro;
using UnityEngine;

public class GasPump : MonoBehaviour
{
    public GameObject UI;
    public bool inside;
    public GameObject Hose1;
    public GameObject Hose2;
    public bool Done;
    public AudioSource sound;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // One-shot: the hoses are swapped and Done is latched, which GameManagerGas uses for the
        // first objective.
        if (inside && Input.GetKeyDown(KeyCode.E) && Done == false)
        {
            Debug.Log("XDD");
            Hose1.SetActive(false);
            Hose2.SetActive(true);
            UI.SetActive(false);
            sound.Play();
            Done = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && Done == false)
        {
            UI.SetActive(true);
            inside = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Once Done, exit leaves the UI as Update left it, which is hidden.
        if (other.CompareTag("Player") && Done == false)
        {
            UI.SetActive(false);
            inside = false;
        }
    }
}
