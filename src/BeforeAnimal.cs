/*
 * On the first trigger entry by any collider, starts the assigned EnemyNPC's Go sequence and
 * activates the animal object; hasPlayed blocks every later entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BeforeAnimal : MonoBehaviour
{
    public EnemyNPC npc;
    public bool hasPlayed;
    public GameObject animal; 

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other) 
    {
        if (!hasPlayed)
        {   
            hasPlayed = true;
            npc.Go();
            animal.SetActive(true);
        }
    }
}
