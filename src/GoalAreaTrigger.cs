/*
 * Counts distinct objects tagged targetTag that are inside the trigger and completes when
 * requiredAmount are inside at the same time. On completion it starts the EnemyNPC's Go, raises
 * onGoalReached and makes the boxes' rigidbodies kinematic. After that, _isFinished makes both
 * enter and exit do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class GoalAreaTrigger : MonoBehaviour
{
    [Header("Settings")]
    public string targetTag = "Box";
    public int requiredAmount = 5;
    public EnemyNPC npc;

    [Header("Events")]
    public UnityEvent onGoalReached;

    private List<GameObject> _boxesInside = new List<GameObject>();
    private bool _isFinished = false;

    void OnTriggerEnter(Collider other)
    {
        if (_isFinished) return;

        // The Contains check stops an object that is already counted from being added twice.
        if (other.CompareTag(targetTag) && !_boxesInside.Contains(other.gameObject))
        {
            _boxesInside.Add(other.gameObject);
            Debug.Log("Box added! Total: " + _boxesInside.Count);
            CheckGoal();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (_isFinished) return;

        if (other.CompareTag(targetTag) && _boxesInside.Contains(other.gameObject))
        {
            // A box that leaves before the goal is reached lowers the count, so only boxes inside
            // at the same moment add up.
            _boxesInside.Remove(other.gameObject);
            Debug.Log("Box removed! Total: " + _boxesInside.Count);
        }
    }

    private void CheckGoal()
    {
        // With requiredAmount 5, the fifth distinct box inside the area completes the goal.
        if (_boxesInside.Count >= requiredAmount)
        {
            _isFinished = true;
            GoalComplete();
        }
    }

    private void GoalComplete()
    {
        Debug.Log("Goal Reached! 5 boxes collected.");
        npc.Go();
        // 1. Trigger the Unity Event
        onGoalReached?.Invoke();

        // 2. Freeze the boxes in place (optional "Win" effect)
        foreach (GameObject box in _boxesInside)
        {
            // Making each rigidbody kinematic stops physics from moving the boxes, so they stay
            // where they came to rest.
            Rigidbody rb = box.GetComponent<Rigidbody>();
            if (rb != null) rb.isKinematic = true;
        }
    }
}
