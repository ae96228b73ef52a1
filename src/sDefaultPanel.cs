/*
 * Panel that registers itself as UISystem's default and current panel. Its Start skips the base,
 * so it is neither registered as an ordinary panel nor deactivated, and it keeps its scene state.
 */
using UnityEngine;

public class sDefaultPanel : sPanel
{
    protected override void Start()
    {
        UISystem.RegisterDefaultPanel(this);
    }
    
}
