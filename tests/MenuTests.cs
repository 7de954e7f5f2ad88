using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsTheMenuAfterTheLoadingScreen()
    {
        using (Session game = new Session())
        {
            string loading = game.Run("wait 2");
            Assert.Equal("Loading", Engine.SceneName);
            string menu = game.Run("wait 1.2");
            Assert.Equal("Menu", Engine.SceneName);
            Assert.Contains("[speaker] MenuMusic volume 0.9", menu);
            Assert.Contains("[ads] banner created at top center", menu);
            Assert.Contains("Type = LevelsStar ; progress = 0", menu);
            Assert.True(Session.Active("mainMenu"));
            Assert.Empty(Engine.Errors);
        }
    }
}
