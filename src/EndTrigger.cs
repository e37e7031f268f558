/*
 * Shows an "Examine" prompt while the player is inside this trigger. The first E press there hides
 * the prompt, shows the News object and sets activated. After that, later presses, entries and
 * exits no longer change the prompt.
 */
using UnityEngine;
using TMPro;

public class EndTrigger : MonoBehaviour
{
    public GameObject UI;
    public bool inside;
    public TextMeshProUGUI Interactext;
    public bool activated;
    public GameObject News;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (inside && Input.GetKeyDown(KeyCode.E) && !activated)
        {
            UI.SetActive(false);
            News.SetActive(true);
            activated = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !activated)
        {
            UI.SetActive(true);
            inside = true;
            Interactext.text = "Examine";
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && !activated)
        {
            UI.SetActive(false);
            inside = false;
        }
    }
}
