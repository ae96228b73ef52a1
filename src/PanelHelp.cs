/*
 * Panel whose physical back button opens the main panel.
 */
using UnityEngine;

public class PanelHelp : sPanel {

    public override void OnPhysicBackButtonDown ()
    {
        UISystem.OpenPanel<PanelMain>();
    }
}
