/*
 * Shows the content object paired with the selected toggle button and hides the others. It listens
 * to the button group's change event only while enabled. Enabling shows the selected tab's
 * content, and disabling unsubscribes and hides all content.
 */
using UnityEngine;

public class TabsController : MonoBehaviour 
{
    [SerializeField] private tk2dUIToggleButtonGroup _buttonGroup;
    [SerializeField] private TabContent[] _tabContents;
    
    void OnEnable()
    {
        _buttonGroup.OnChange += ButtonGroupOnChangeHandler;

        // A negative SelectedIndex means nothing is selected. Otherwise the index is used
        // directly, so _tabContents must follow the group's button order.
        if (_buttonGroup.SelectedIndex >= 0)
        {
            _tabContents[_buttonGroup.SelectedIndex].Content.SetActive(true);
        }
    }

    void OnDisable()
    {
        _buttonGroup.OnChange -= ButtonGroupOnChangeHandler;

        for (int i = 0; i < _tabContents.Length; i++)
        {
            _tabContents[i].Content.SetActive(false);
        }
    }

    private void ButtonGroupOnChangeHandler(tk2dUIToggleButtonGroup buttonGroup)
    {
        for (int i = 0; i < _tabContents.Length; i++)
        {
            // Matching is by button reference. If no entry matches the selected button, every
            // content object is hidden.
            _tabContents[i].Content.SetActive(_tabContents[i].TabButton == buttonGroup.SelectedToggleButton);
        }
    }

    [System.Serializable]
    private struct TabContent
    {
        public tk2dUIToggleButton TabButton;
        public GameObject Content;
    }
}
