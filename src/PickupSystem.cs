/*
 * Casts a ray from the centre of playerCamera each frame while nothing is held. A hit on
 * pickupLayer offers "Pick up", and a hit on collectLayer offers "Collect"; both highlight the
 * object through emission. A picked-up object is pulled toward holdPosition each frame until E
 * drops it. Collecting fires onCollect and destroys the object.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class PickupSystem : MonoBehaviour
{
    [Header("Detection")]
    public Camera playerCamera;
    public float range = 3f;
    public LayerMask pickupLayer;
    public LayerMask collectLayer;

    [Header("UI")]
    public GameObject interactionPrompt;
    public TextMeshProUGUI UItext;

    [Header("Pickup Settings")]
    public Transform holdPosition;
    public float lerpSpeed = 10f;
    private GameObject _heldObject;
    private Rigidbody _heldRigidbody;

    [Header("Collect Event")]
    public UnityEvent onCollect;

    // For highlighting
    private Renderer _lastHighlightedRenderer;

    private void Update()
    {
        // --- If holding an object ---
        if (_heldObject != null)
        {
            // Disable UI while holding an object
            if (interactionPrompt)
                interactionPrompt.SetActive(false);

            // Because of the if/else split, the E press that picks an object up is handled in
            // ScanForObject, so it cannot also drop the object in that frame.
            MoveObject();

            if (Input.GetKeyDown(KeyCode.E))
                DropObject();
        }
        else
        {
            // --- Not holding anything ---
            ScanForObject();
        }
    }

    private void ScanForObject()
    {
        RaycastHit hit;
        Ray ray = playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));

        if (Physics.Raycast(ray, out hit, range))
        {
            // Layer masks are bit sets: an object on layer 8 is tested against bit 1 << 8 = 256.
            // pickupLayer is checked first, so a layer in both masks counts as a pickup.
            int layer = hit.collider.gameObject.layer;

            // --- Pickup ---
            if ((pickupLayer.value & (1 << layer)) != 0)
            {
                ShowUI("Pick up");
                Highlight(hit.collider.gameObject);

                if (Input.GetKeyDown(KeyCode.E))
                    PickupObject(hit.collider.gameObject);
            }
            // --- Collectible ---
            else if ((collectLayer.value & (1 << layer)) != 0)
            {
                ShowUI("Collect");
                Highlight(hit.collider.gameObject);

                if (Input.GetKeyDown(KeyCode.E))
                    CollectObject(hit.collider.gameObject);
            }
            else
            {
                HideUI();
            }
        }
        else
        {
            HideUI();
        }
    }

    private void ShowUI(string msg)
    {
        if (interactionPrompt) interactionPrompt.SetActive(true);
        if (UItext) UItext.text = msg;
    }

    private void HideUI()
    {
        if (interactionPrompt) interactionPrompt.SetActive(false);
        ClearHighlight();
    }

    private void PickupObject(GameObject obj)
    {
        _heldObject = obj;
        // The object must carry a Rigidbody. Gravity off, high drag and frozen rotation keep it
        // steady while MoveObject moves its transform.
        _heldRigidbody = obj.GetComponent<Rigidbody>();
        _heldRigidbody.useGravity = false;
        _heldRigidbody.drag = 10f;
        _heldRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
    }

    private void MoveObject()
    {
        // Moves a fraction of the remaining gap each frame, about 0.17 with lerpSpeed 10 at 60
        // fps, so the object eases toward holdPosition rather than snapping to it.
        _heldObject.transform.position = Vector3.Lerp(_heldObject.transform.position, holdPosition.position, Time.deltaTime * lerpSpeed);
    }

    private void DropObject()
    {
        _heldRigidbody.useGravity = true;
        _heldRigidbody.drag = 1f;
        _heldRigidbody.constraints = RigidbodyConstraints.None;
        _heldObject = null;
    }

    private void CollectObject(GameObject obj)
    {
        // onCollect runs before Destroy, and HideUI then drops the highlight reference to this
        // object's renderer.
        onCollect.Invoke();
        Destroy(obj);
        HideUI();
    }

    // --- Highlight Methods ---
    private void Highlight(GameObject obj)
    {
        Renderer rend = obj.GetComponent<Renderer>();
        // Skipping the renderer already highlighted avoids resetting emission every frame while
        // the ray stays on one object. Objects without a Renderer get the prompt but no highlight.
        if (rend != null && rend != _lastHighlightedRenderer)
        {
            // Turn off previous highlight
            ClearHighlight();

            // Highlight new object
            _lastHighlightedRenderer = rend;

            // Highlight logic
            _lastHighlightedRenderer.material.EnableKeyword("_EMISSION");
            _lastHighlightedRenderer.material.SetColor("_EmissionColor", Color.white * 0.5f);
        }
    }

    private void ClearHighlight()
    {
        if (_lastHighlightedRenderer != null)
        {
            _lastHighlightedRenderer.material.DisableKeyword("_EMISSION");
            _lastHighlightedRenderer = null;
        }
    }
}
