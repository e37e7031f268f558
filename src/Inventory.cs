/*
 * Holds one flag, KnifePickedUp, that PickUpKnife sets to true; nothing here resets it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Inventory : MonoBehaviour
{
    public bool KnifePickedUp;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void PickUpKnife()
    {
        KnifePickedUp = true;
    }

    
}
