using UnityEngine;
using UnityEngine.SceneManagement;


public class MainMenu : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Awake()
    {
        // This sets a 320x240 full-screen resolution, which also applies to the scenes loaded
        // later.
        Screen.SetResolution(320, 240, true);
        Cursor.lockState = CursorLockMode.None; // This makes the mouse free
        Cursor.visible = true;
    }

    public void StartGame()
    {
        // Build index 1 is expected to be the gameplay scene. LookAtTrigger later loads index 2.
        SceneManager.LoadScene(1);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
