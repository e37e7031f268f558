/*
 * Runs the credits screen. Start fills in the text, hides the final message and starts the music.
 * A single coroutine then scrolls the content upward, fades the final message in, waits, and loads
 * the main menu scene, in that order.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour
{
    [Header("UI Elements")]
    public RectTransform creditsContent;
    public TextMeshProUGUI creditsText;
    public TextMeshProUGUI gameTitleText;
    public TextMeshProUGUI finalMessageText;

    [Header("Settings")]
    public float scrollSpeed = 50f;
    public float fadeSpeed = 0.5f;
    public float pauseAtEnd = 1f;
    public string mainMenuScene = "MainMenu";

    [Header("Audio")]
    public AudioSource musicSource;

    void Start()
    {
        // 1. Setup Text Content
        creditsText.text = "LEAD DEVELOPER\nJordan Vale\n\nLEVEL DESIGN\nJordan Vale\n\nPROGRAMMING\nJordan Vale\n\nSOUND DESIGN\nJordan Vale\n\nSTORY\nJordan Vale\n\nART DIRECTION\nJordan Vale";
        gameTitleText.text = "W4IT";
        finalMessageText.text = "Thanks 4 playing";

        // 2. Ensure final message is invisible at start
        Color c = finalMessageText.color;
        c.a = 0;
        finalMessageText.color = c;

        if (musicSource != null)
        {
            musicSource.Play();
        }

        StartCoroutine(ScrollCredits());
    }

    IEnumerator ScrollCredits()
    {
        // Scroll until we reach the end of the text
        while (creditsContent.anchoredPosition.y < 1300f) 
        {
            // Scrolling stops once anchoredPosition.y reaches 1300; at the default 50 units per
            // second, a start at 0 takes about 26 seconds.
            creditsContent.anchoredPosition += new Vector2(0, scrollSpeed * Time.deltaTime);
            yield return null;
        }

        // Fade in the final centered message
        yield return new WaitForSeconds(1f);
        float alpha = 0;
        while (alpha < 1f)
        {
            // At the default fadeSpeed of 0.5, alpha goes from 0 to 1 in about 2 seconds, and the
            // last frame can push it slightly above 1.
            alpha += Time.deltaTime * fadeSpeed;
            Color c = finalMessageText.color;
            c.a = alpha;
            finalMessageText.color = c;
            yield return null;
        }

        // Wait and then return to Main Menu
        yield return new WaitForSeconds(pauseAtEnd);
        // The scene name must match a scene in the build, or this load fails.
        SceneManager.LoadScene(mainMenuScene);
    }
}
