/*
 * Quit confirmation dialog: confirming exits the application, and cancelling hides this panel.
 */
using UnityEngine;

public class QuitGamePanel : PanelBase {

    public void SureOnClick()
    {
        Application.Quit();
    }

    public void CancleOnClick()
    {
        UIManager.Instance.HidePanel(PanelType.QuitGamePanel);
    }
}
