/*
 * Base for objects an OpsPanel notifies; ResetPanel needs opsPanel assigned.
 */
using UnityEngine;

public class OpsReceiver : MonoBehaviour {

    public OpsPanel opsPanel;

    public virtual void OnPanelActivated()
    {

    }

    protected void ResetPanel()
    {
        opsPanel.ResetScreen();
    }
}
