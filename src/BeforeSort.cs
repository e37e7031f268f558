/*
 * On the first trigger entry by any collider, starts the assigned EnemyNPC's Go sequence;
 * hasPlayed keeps it from firing again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BeforeSort : MonoBehaviour
{
    public EnemyNPC npc;
    public bool hasPlayed;
    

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
        }
    }
}
