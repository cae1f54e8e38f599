// The start: does the engine's part for the game's first scenes. It loads Splash, lets the game run
// into the Menu, presses Play and prints each scene reached, the loading bar's percentages and each
// day card of the level select with its lock, all as the game's scripts set them.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Scenes.Install();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene: " + scene.name);
        SceneManager.LoadScene(Host.buildOrder[0]);
        Host.RunUntil(() => Application.loadedLevelName == "Menu", 5);
        Host.Run(2);
        GameObject.Find("Canvas/Btn/PlayBtn").GetComponent<Button>().onClick.Invoke();
        Console.Write("Loading:");
        string shown = "";
        while (Application.loadedLevelName == "Menu" && Time.time < 20)
        {
            Host.Frame();
            var text = GameObject.Find("Canvas/Loading(Clone)/LoadingText");
            if (!text || text.GetComponent<Text>().text == shown) continue;
            shown = text.GetComponent<Text>().text;
            Console.Write(" " + shown + (shown == "100%" ? "\n" : ""));
        }
        Host.Frame();
        foreach (var card in GameObject.Find("Canvas/ScrollView").GetComponent<AllLevel>().ButtonArray)
            Console.WriteLine(card.transform.Find("LevelName").GetComponent<Text>().text
                + (card.transform.Find("Lock").gameObject.activeSelf ? " locked" : " open"));
        if (Host.errors.Count > 0) Environment.Exit(1);
    }
}
