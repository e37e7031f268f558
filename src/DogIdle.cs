/*
 * Declares a behaviour whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DogIdle : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    
}
