/*
 * Runs the main menu cutscene once play is pressed. The title and buttons fade out, the car drives
 * to its target with start and stop sounds, the screen fades to black, and then the first level
 * loads. One coroutine runs these steps in order, each waiting for the one before it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections;

public class MainMenuCutscene : MonoBehaviour
{
    [Header("UI Elements")]
    public TextMeshProUGUI titleText;     
    public Button playButton;             
    public Button quitButton;  
    public Image blackOverlay;
    
    [Header("The Car")]
    public GameObject car;
    public Transform carTarget;
    public float carSpeed = 5f;
    public AudioSource drive;
    public AudioSource stop;

    [Header("Settings")]
    public string firstLevelScene = "Level1";
    public float fadeSpeed = 1f;

    /// <summary>
    /// Set when the cutscene begins and never cleared, so later presses do nothing.
    /// </summary>
    private bool starting;

    public void PlayGame()
    {
        if(!starting)
        {
            starting = true;
            StartCoroutine(StartCutscene());
        }
    }
    
    IEnumerator StartCutscene()
    {
        float elapsed = 0f;

        Image playImg = playButton.GetComponent<Image>();
        Image quitImg = quitButton.GetComponent<Image>();
        TextMeshProUGUI playText = playButton.GetComponentInChildren<TextMeshProUGUI>();
        TextMeshProUGUI quitText = quitButton.GetComponentInChildren<TextMeshProUGUI>();

        while(elapsed < 1f)
        {
            elapsed += Time.deltaTime * fadeSpeed;
            // With fadeSpeed 1 the fade lasts about one second; a fadeSpeed of 2 halves it.
            float a = 1f - elapsed;

            titleText.color = new Color(titleText.color.r, titleText.color.g, titleText.color.b, a);
            playImg.color = new Color(playImg.color.r, playImg.color.g, playImg.color.b, a);
            quitImg.color = new Color(quitImg.color.r, quitImg.color.g, quitImg.color.b, a);
            playText.color = new Color(playText.color.r, playText.color.g, playText.color.b, a);
            quitText.color = new Color(quitText.color.r, quitText.color.g, quitText.color.b, a);

            yield return null;
        }

        // Deactivated once transparent, so they stop rendering and taking clicks.
        titleText.gameObject.SetActive(false);
        playButton.gameObject.SetActive(false);
        quitButton.gameObject.SetActive(false);
        
        drive.Play();
        
        yield return new WaitForSeconds(1.5f);

        // Moves at carSpeed units per second until within 0.1 units of the target, so the loop
        // does not wait for an exact float match.
        while (Vector3.Distance(car.transform.position, carTarget.position) > 0.1f)
        {
            car.transform.position = Vector3.MoveTowards(car.transform.position, carTarget.position, carSpeed * Time.deltaTime);
            yield return null;
        }
        
        stop.Play();

        yield return new WaitForSeconds(1f);
        
        float fadeElapsed = 0f;
        
        while(fadeElapsed < 1f)
        {
            fadeElapsed += Time.deltaTime * fadeSpeed;
            // Overlay alpha rises from 0 to 1 at the same rate as the menu fade.
            blackOverlay.color = new Color(0f, 0f, 0f, fadeElapsed);
            yield return null;
        }
        
        // Loads only after the overlay is fully black.
        SceneManager.LoadScene(firstLevelScene);
    }
}
