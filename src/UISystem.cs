/*
 * Central registry for UI panels and popups, reached through static wrappers around instance
 * methods. One panel is current at a time: opening another closes the current one first, and the
 * default panel is the starting current panel. Popups close through a handshake: ClosePopup
 * records the popup in lookingForCallback and calls its ForceClose, and the popup later reports
 * back through PopupCloseCallback. A popup requested in between becomes current at once but is
 * shown only when that report arrives. StartSystem creates the lists, so registrations from panel
 * and popup Start methods need it to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISystem : SU_SingletonSystem<UISystem>
{
    /// <summary>
    /// Registration order matters, because defaultIndexPanel indexes this list and lookups return
    /// the first type match.
    /// </summary>
    private List<sPanel> panels;
    private List<sPopup> popups;
    /// <summary>
    /// Stays 0 until a default panel is registered.
    /// </summary>
    private int defaultIndexPanel;
    /// <summary>
    /// Set by RegisterDefaultPanel and by the open methods. OpenPanel and OpenDefaultPanel call
    /// Close on it, so a default panel must be registered before either runs.
    /// </summary>
    private sPanel currentPanel;
    /// <summary>
    /// Each ShowPopup appends the shown popup's index here.
    /// </summary>
    private List<int> popupContinueList;
    /// <summary>
    /// The popup treated as on screen, which includes a popup whose Show is still deferred.
    /// </summary>
    private sPopup currentPopup;
    /// <summary>
    /// The popup being closed whose close report has not arrived yet. While it is set, ShowPopup
    /// defers Show.
    /// </summary>
    private sPopup lookingForCallback;

    public override void StartSystem()
    {
        base.StartSystem();
        panels = new List<sPanel>();
        popups = new List<sPopup>();
        popupContinueList = new List<int>();

    }


    private void _RegisterPanel(sPanel panel)
    {
        if (!this.panels.Contains(panel))
        {
            this.panels.Add(panel);
        }
        else
        {
            // A duplicate is rejected and only logged.
            Debug.Log("Can't register panel " + panel.name);
        }
    }

    public static void RegisterPanel(sPanel panel)
    {
        Instance._RegisterPanel(panel);
    }

    private void _RegisterDefaultPanel(sPanel panel)
    {
        if (!this.panels.Contains(panel))
        {
            this.panels.Add(panel);
            this.defaultIndexPanel = this.panels.Count - 1;
        }
        else
        {
            this.defaultIndexPanel = this.panels.IndexOf(panel);
        }
        // Becomes current without Open being called, so the default panel keeps its scene state.
        this.currentPanel = panel;
    }

    public static void RegisterDefaultPanel(sPanel panel)
    {
        Instance._RegisterDefaultPanel(panel);
    }

    private void _UnregisterPanel(sPanel panel)
    {
        if (this.panels.Contains(panel))
        {
            int index = this.panels.IndexOf(panel);
            // Keeps defaultIndexPanel on the same panel after removal: with the default at 3,
            // removing index 1 moves it to 2. Removing the default itself falls back to 0, and
            // currentPanel is not changed.
            if (index == this.defaultIndexPanel)
            {
                this.defaultIndexPanel = 0;
            }
            else if (index < this.defaultIndexPanel)
            {
                this.defaultIndexPanel--;
            }
            this.panels.RemoveAt(index);
        }
    }

    public static void UnregisterPanel(sPanel panel)
    {
        Instance._UnregisterPanel(panel);
    }

    /// <summary>
    /// Exact runtime type match, first in registration order.
    /// </summary>
    private T _GetPanel<T>() where T : sPanel
    {
        for (int i = 0; i < panels.Count; i++)
        {
            if (typeof(T).Equals(panels[i].GetType()))
            {
                return panels[i] as T;
            }
        }
        Debug.Log("A panel type" + typeof(T).Name + " didnt got registered");
        return null;
    }

    public static T GetPanel<T>() where T : sPanel
    {
        return UISystem.Instance._GetPanel<T>();
    }

    private T _OpenPanel<T>() where T : sPanel
    {
        for (int i = 0; i < panels.Count; i++)
        {
            if (typeof(T).Equals(panels[i].GetType()))
            {
                // Opening the type that is already current closes and then reopens the same panel.
                currentPanel.Close();
                currentPanel = panels[i];
                currentPanel.Open();
                return panels[i] as T;
            }
        }
        Debug.Log("A panel type" + typeof(T).Name + " didnt got registered");
        return null;
    }

    public static T OpenPanel<T>() where T : sPanel
    {
        return UISystem.Instance._OpenPanel<T>();
    }

    private void _OpenDefaultPanel()
    {
        // A current panel missing from the list gives -1, which never equals the default index, so
        // the method switches to the default.
        int index = this.panels.IndexOf(this.currentPanel);
        if (index != this.defaultIndexPanel)
        {
            this.currentPanel.Close();
            this.currentPanel = this.panels[this.defaultIndexPanel];
            this.currentPanel.Open();
        }
    }

    public static void OpenDefaultPanel()
    {
        Instance._OpenDefaultPanel();
    }

    private void _OnUserPressPhysicButton()
    {
        if (currentPanel != null)
        {
            // Back presses reach the panel only while no popup is current.
            if (currentPopup == null)
            {
                currentPanel.OnPhysicBackButtonDown();
            }
        }
    }

    public static void OnUserPressPhysicButton()
    {
        Instance._OnUserPressPhysicButton();
    }

    private void _RegisterPopup(sPopup popup)
    {
        // A duplicate is ignored without a log.
        if (!this.popups.Contains(popup))
        {
            this.popups.Add(popup);
        }
    }

    public static void RegisterPopup(sPopup popup)
    {
        Instance._RegisterPopup(popup);
    }

    private void _UnregisterPopup(sPopup popup)
    {
        if (this.popups.Contains(popup))
        {
            this.popups.Remove(popup);
        }
    }

    public static void UnregisterPopup(sPopup popup)
    {
        Instance._UnregisterPopup(popup);
    }

    private T _ShowPopup<T>() where T : sPopup
    {
        for (int i = 0; i < popups.Count; i++)
        {
            if (typeof(T).Equals(popups[i].GetType()))
            {
                this.currentPopup = popups[i];
                // While another popup's close report is pending, this one is left hidden, and
                // _PopupCloseCallback shows it later.
                if (lookingForCallback == null)
                {
                    // The last sibling draws above its siblings in a UI hierarchy.
                    this.currentPopup.transform.SetAsLastSibling();
                    this.currentPopup.Show();
                }
                popupContinueList.Add(i);
                return this.popups[i] as T;
            }
        }
        // An unregistered type returns null without logging, unlike panels.
        return null;
    }

    public static T ShowPopup<T>() where T : sPopup
    {
        return UISystem.Instance._ShowPopup<T>();
    }

    private T _GetPopup<T>() where T : sPopup
    {
        for (int i = 0; i < popups.Count; i++)
        {
            if (typeof(T).Equals(popups[i].GetType()))
            {
                return this.popups[i] as T;
            }
        }
        return null;
    }

    public static T GetPopup<T>() where T : sPopup
    {
        return UISystem.Instance._GetPopup<T>();
    }

    private void _ClosePopup(sPopup popup)
    {
        int index = this.popups.IndexOf(popup);
        if (index < 0)
        {
            Debug.Log("This popup has not registered");
            return;
        }
        // Set before ForceClose because the base sPopup.ForceClose reports back synchronously, and
        // the report is ignored unless it matches this field. In that synchronous case
        // currentPopup still equals the closing popup, so it is not shown again, and it is cleared
        // afterwards.
        lookingForCallback = popup;
        popup.ForceClose();
        // For an animated popup the report comes later, so a ShowPopup during the animation sets
        // currentPopup, and that popup is shown when the report arrives.
        currentPopup = null;
    }

    public static void PopupCloseCallback(sPopup popup)
    {
        Instance._PopupCloseCallback(popup);
    }
    private void _PopupCloseCallback(sPopup popup)
    {
        // Reports from any popup other than the one being closed, such as sPopup.Hide on an open
        // popup, are ignored.
        if (ReferenceEquals(popup, this.lookingForCallback))
        {
            if (this.currentPopup != null && !this.currentPopup.Equals(this.lookingForCallback))
            {
                this.currentPopup.transform.SetAsLastSibling();
                this.currentPopup.Show();
            }
            lookingForCallback = null;
        }
    }

    public static void ClosePopup(sPopup popup)
    {
        Instance._ClosePopup(popup);
    }

    /// <summary>
    /// True while a popup is current, including one still waiting to be shown.
    /// </summary>
    public static bool isAnyPopupShown()
    {
        return UISystem.Instance.currentPopup != null;
    }
}
