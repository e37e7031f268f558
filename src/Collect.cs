/*
 * Lets the player collect objects by aiming the camera's screen center at them and pressing a key.
 * Every frame, CheckForInteractable casts a ray from the viewport center, out to collectRange and
 * against collectableLayer, to show the prompt and make the hit renderer glow. On the key press,
 * HandleCollect casts the same ray again, fires onCollect, hides the prompt and glow, and destroys
 * the hit object. _lastHighlightedRenderer is the shared state that keeps a single object glowing
 * at a time.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class Collect : MonoBehaviour
{
    [Header("Configuration")]
    public Camera playerCamera;
    public float collectRange = 3f;
    public LayerMask collectableLayer;
    public string promptMessage = "Collect";

    [Header("UI Settings")]
    public GameObject interactionPrompt; 
    public TextMeshProUGUI UItext;  

    [Header("Glow/Highlight Settings")]
    public Color highlightColor = Color.white;
    [Range(0f, 5f)]
    public float glowIntensity = 1.2f;
    private Renderer _lastHighlightedRenderer;

    [Header("Input")]
    public KeyCode interactKey = KeyCode.E; 

    [Header("Events")]
    public UnityEvent onCollect; 

    void Update()
    {
        CheckForInteractable();

        if (Input.GetKeyDown(interactKey))
        {
            HandleCollect();
        }
    }

    void CheckForInteractable()
    {
        // Viewport (0.5, 0.5) is the screen center, so the ray follows the middle of the view, not
        // the mouse position.
        Ray ray = playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, collectRange, collectableLayer))
        {
            // Show the prompt
            if (interactionPrompt != null)
            {
                interactionPrompt.SetActive(true);
                if (UItext != null) UItext.text = promptMessage;
            }

            // Check object for glow
            Renderer rend = hit.collider.GetComponent<Renderer>();
            
            // Only update if we are looking at a NEW object
            if (rend != null && rend != _lastHighlightedRenderer)
            {
                // Emission on the old object is turned off before the field is overwritten;
                // otherwise that object would keep glowing with nothing left to clear it.
                ClearHighlight(); // Turn off the old one
                
                _lastHighlightedRenderer = rend;
                _lastHighlightedRenderer.material.EnableKeyword("_EMISSION");
                // With the defaults, white times 1.2 sets each emission channel to 1.2, slightly
                // brighter than plain white.
                _lastHighlightedRenderer.material.SetColor("_EmissionColor", highlightColor * glowIntensity);
            }
        }
        else
        {
            // Not looking at anything, hide the prompt
            if (interactionPrompt != null)
            {
                interactionPrompt.SetActive(false);
            }   
            
            // Clear the glow
            ClearHighlight();
        }
    }

    void HandleCollect()
    {
        Ray ray = playerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, collectRange, collectableLayer))
        {
            if (onCollect != null)
            {
                onCollect.Invoke(); 
            }

            if (interactionPrompt != null)
            {
                interactionPrompt.SetActive(false);
            }

            // The highlight is cleared before Destroy, so the field never holds the renderer of a
            // destroyed object.
            ClearHighlight();
            
            Destroy(hit.collider.gameObject);
            Debug.Log("Item collected and removed from world.");
        }
    }

    void ClearHighlight()
    {
        if (_lastHighlightedRenderer != null)
        {
            // Only the keyword is switched off; the emission color stays set on the material until
            // the next highlight overwrites it.
            _lastHighlightedRenderer.material.DisableKeyword("_EMISSION");
            _lastHighlightedRenderer = null;
        }
    }
}
