using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset engine with the start's scenes installed, and ends with no error logged.</summary>
public abstract class Play : IDisposable
{
    protected Play()
    {
        Host.Reset();
        Scenes.Install();
        Level.Install();
    }

    public virtual void Dispose() { Assert.Empty(Host.errors); }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    protected static T Find<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }
    protected static bool On(string path) { return GameObject.Find(path); }
    protected static void Click(string path) { Find<Button>(path).onClick.Invoke(); }
    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
}
