/*
 * Shows the two dropdowns' selected indices in a text label on button click, or an error when the
 * placeholder dropdown has no selection.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text = null;

    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder = null;

    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder = null;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked, and only an index of 0 or more counts as a
        // selection.
        text.text = dropdownWithPlaceholder.value > -1
            ? "Selected values:" + "\n" + dropdownWithoutPlaceholder.value.ToString() + " - " + dropdownWithPlaceholder.value.ToString()
            : "Error: Please make a selection";
    }
}
