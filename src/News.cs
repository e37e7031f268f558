/*
 * Each E press while this component is enabled activates enemy and hides the news object.
 */
using UnityEngine;

public class News : MonoBehaviour
{
    public GameObject enemy;
    public GameObject news;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            enemy.SetActive(true);
            news.SetActive(false);
        }
    }
}
