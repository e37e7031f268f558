using UnityEngine;

public class WatchDestroy : MonoBehaviour
{
    [Header("Settings")]
    public string targetTag = "Watch";
    public bool destroyOnTouch = true;
    public AudioSource shred;
    public EnemyNPC npc;

    // This function is called automatically by Unity when something enters the trigger
    private void OnTriggerEnter(Collider other)
    {
        // Any tagged object counts, including the player's held object, and each one that enters
        // calls Go again.
        if (other.CompareTag(targetTag))
        {
            Debug.Log(other.name + " touched the trigger!");
            shred.Play();
            npc.Go();

            // Destroy the other object (the one with the target tag)
            if (destroyOnTouch) Destroy(other.gameObject);
        }
    }
}
