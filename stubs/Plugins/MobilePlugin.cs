// Stand-in for the MobilePlugin Android dialogs: plain, it keeps and logs the exit confirmation
// that it was asked to show.
using UnityEngine;

public class MobilePlugin
{
    static readonly MobilePlugin instance = new MobilePlugin();
    public string[] exitConfirm;

    static MobilePlugin() { Host.Resetting += () => instance.exitConfirm = null; }

    public static MobilePlugin getInstance() { return instance; }

    public void ShowExitConfirm(string title, string message, string ok, string cancel)
    {
        exitConfirm = new[] { title, message, ok, cancel };
        Debug.Log("MobilePlugin exit confirm: " + title + " " + message);
    }
}
