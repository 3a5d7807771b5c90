/*
 * Toggles a button between two looks: its TextMeshPro label alone, or a legacy Text label found
 * under parentButton shown together with the glitter image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class ButtonHoverChange : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _normal;
    private Text _hovered;
    [SerializeField]
    private GameObject parentButton;
    [SerializeField]
    private Image _glitter;

    /// <summary>
    /// Every button starts in the plain look; _normal is always re-read from this object's
    /// children, while parentButton and _glitter must be assigned in the Inspector.
    /// </summary>
    void Awake()
    {
        _normal = GetComponentInChildren<TextMeshProUGUI>();
        _hovered = parentButton.GetComponentInChildren<Text>();
        _hovered.enabled = false;
        _glitter.enabled = false;

    }
    public void DisableOnHover(){
        Debug.Log("Disabled on hover");
        _hovered.enabled = false;
        _glitter.enabled = false;
        _normal.enabled = true;
    }

    public void EnableOnHover(){
        Debug.Log("Enabled on hover");
        _hovered.enabled = true;
        _glitter.enabled = true;
        _normal.enabled = false;
    }

    private bool IsMouseOverUI()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }
}
