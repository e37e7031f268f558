/*
 * Turns on the assigned Trigger object whenever Spawn is called; nothing here turns it off again.
 */
using UnityEngine;

public class AlsoSpawnNextTrigger : MonoBehaviour
{
    public GameObject Trigger;

    public void Spawn()
    {
        Trigger.SetActive(true);
    }
}
