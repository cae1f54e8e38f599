using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void PlayFillsTheLoadingBarAndOpensTheLevelSelect()
    {
        Load("Menu");
        Host.Run(1);
        Click("Canvas/Btn/PlayBtn");
        Assert.True(GameObject.Find("2DGame/AutoMoveFish (6)").activeInHierarchy);
        var shown = new List<int>();
        float full = 0;
        while (Scene == "Menu")
        {
            Host.Frame();
            var text = GameObject.Find("Canvas/Loading(Clone)/LoadingText");
            if (!text) continue;
            shown.Add(int.Parse(text.GetComponent<Text>().text.TrimEnd('%')));
            if (shown[shown.Count - 1] == 100 && full == 0) full = Time.time;
            Assert.True(Time.time < 5);
        }
        Assert.InRange(shown[0], 0, 5);
        Assert.Equal(100, shown[shown.Count - 1]);
        Assert.InRange(full, 1.8f, 2.2f);
        Assert.InRange(Time.time - full, 0.22f, 0.27f);
        Assert.Equal("AllLevel", Scene);
    }
}
