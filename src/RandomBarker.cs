/*
 * Starts an endless loop that waits a random time between minWaitTime and maxWaitTime, then plays
 * audioSource at a random pitch between minPitch and maxPitch.
 */
using UnityEngine;
using System.Collections;

public class RandomBarker : MonoBehaviour
{
    public AudioSource audioSource;

    [Header("Timing")]
    public float minWaitTime = 2f;
    public float maxWaitTime = 6f;

    [Header("Pitch Variation")]
    public float minPitch = 0.9f;
    public float maxPitch = 1.1f;

    void Start()
    {
        StartCoroutine(BarkRoutine());
    }

    IEnumerator BarkRoutine()
    {
        while (true)
        {
            // 1. Wait for a random period between Min and Max
            float waitTime = Random.Range(minWaitTime, maxWaitTime);
            // A roll of 4.3 gives a 4.3 s gap. The loop ends only when Unity halts the coroutine,
            // such as when this object is deactivated or destroyed.
            yield return new WaitForSeconds(waitTime);

            // 2. Randomize the pitch slightly
            audioSource.pitch = Random.Range(minPitch, maxPitch);

            // 3. Play the sound
            audioSource.Play();
            Debug.Log($"Dog barked, waiting {waitTime} seconds.");
        }
    }
}
