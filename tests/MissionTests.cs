/*
 * These tests play special missions and boss levels through Session and Play, and check that each
 * mission can be won and can also be failed. Special starts level 9 of a location and clears the
 * mission bubble. Most tests open a fresh Session for each run, and Session.Begin resets the
 * engine and the game singletons. Because of that, a losing run starts clean after a winning one.
 * The assembly disables parallel tests because each Session changes the process-wide console and
 * the GAME_DATA variable.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using com.torvazo.game.units.enemy;

public class MissionTests
{
    /// <summary>Starts a level 9 and closes the mission bubble with a click, as the player would.</summary>
    static Session Special(string location)
    {
        Session game = new Session();
        game.StartLevel(location, 9);
        Assert.Equal(0, Time.timeScale);
        Assert.StartsWith("Special mission", Session.Text("MissionBubble/text"));
        game.Run("click 500 500", "step");
        Assert.False(Session.Active("MissionBubble"));
        return game;
    }

    /// <summary>
    /// This checks both screens, so a level shown as won and lost at once does not pass as a
    /// failure.
    /// </summary>
    static void AssertFailed(Session game)
    {
        Assert.True(Session.Active("FailedScreen"));
        Assert.False(Session.Active("CompleteFinish"));
    }

    [Fact]
    public void JunglePrisonsMustAllBeBroken()
    {
        using (Session game = Special("Jungle"))
        {
            // Through returns true only once CompleteFinish appears, within 12 rounds of 300
            // frames each by default.
            Assert.True(Play.Through(game));
            // Single throws unless each prison holds exactly one prisoner, and that prisoner must
            // be deactivated once freed.
            PrisonBehaviour[] prisons = Engine.SceneObjects().Select(go => go.GetComponent<PrisonBehaviour>()).Where(p => p != null).ToArray();
            Assert.Equal(2, prisons.Length);
            Assert.All(prisons, p => Assert.False(p._prisoner.Single().gameObject.activeSelf));
        }
        using (Session game = Special("Jungle"))
        {
            // With obstacles false, Target only picks Enemy-layer objects and leaves the Obstacle
            // layer untouched. This run is expected to end in failure.
            Play.Through(game, obstacles: false);
            AssertFailed(game);
        }
    }

    [Fact]
    public void DesertStonesHideBlueprintsThatMustAllBeTapped()
    {
        using (Session game = Special("Desert"))
        {
            Assert.True(Session.Active("blueprintGameObject"));
            // The counter starts at 0 of 2, and each tapped blueprint raises it.
            Assert.Equal("0/2", Session.Text("blueprintLeft"));
            Assert.True(Play.Through(game));
            Assert.Equal("2/2", Session.Text("blueprintLeft"));
        }
        using (Session game = Special("Desert"))
        {
            Play.Through(game, obstacles: false);
            AssertFailed(game);
        }
    }

    [Fact]
    public void SnowRadarMustBeDestroyedBeforeItsTimerEnds()
    {
        using (Session game = Special("Snow"))
        {
            Assert.True(Play.Through(game));
            Assert.True(Session.Active("radarDestroy"));
        }
        using (Session game = Special("Snow"))
        {
            // The radars are spared, and rounds 2 limits play to 600 frames, so the radar's timer
            // keeps running.
            Play.Through(game, spare: e => e is RadarBehaviour, rounds: 2);
            // Full health keeps the tank alive through the wait, so the timer's end alone decides
            // the outcome.
            Play.Tank.health = 100;
            game.Run("wait 31");
            Assert.Equal("Time Remaining: 00:00", Session.Text("TimerText"));
            // The timer shows zero after 31 seconds, and the 2 more seconds let the failed screen
            // appear.
            game.Run("wait 2");
            AssertFailed(game);
            // The run-out timer destroys the tank once, and starts nothing more while the level is failed.
            System.Collections.IList coroutines = (System.Collections.IList)typeof(Engine).GetField("coroutines", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            int pending = coroutines.Count;
            game.Run("wait 1");
            Assert.Equal(pending, coroutines.Count);
        }
    }

    [Fact]
    public void CityLimousineMustReachTheEndOfItsRoute()
    {
        using (Session game = Special("City"))
        {
            GameObject limousine = GameObject.Find("limousine(Clone)");
            Assert.True(Session.Active("Dot 4"));
            // The escorts are the children of objects carrying LimoTargerSelect. A sleep of false
            // means they are already awake when the mission starts.
            EnemyVehicleBehaviour[] escorts = Engine.SceneObjects().Where(go => go.GetComponent<LimoTargerSelect>() != null).Select(go => go.GetComponentInChildren<EnemyVehicleBehaviour>()).ToArray();
            Assert.Equal(2, escorts.Length);
            Assert.All(escorts, e => Assert.False(e.Model.sleep));
            Play.Drive(game, 150);
            game.Run("wait 55");
            // A limousine higher than y 11.4 counts as having reached the end of its route.
            Assert.True(limousine.transform.position.y > 11.4f);
            Assert.True(Play.Through(game));
        }
        using (Session game = Special("City"))
        {
            // Here the same playthrough runs without the drive and wait first, and it is expected
            // to fail.
            Play.Through(game);
            AssertFailed(game);
        }
        using (Session game = Special("City"))
        {
            // When the player gives no input for 30 seconds, the limousine is gone and the level
            // fails.
            game.Run("wait 30");
            Assert.False(Session.Active("limousine(Clone)"));
            AssertFailed(game);
        }
    }

    [Fact]
    public void WarZoneTrucksMustAllBeDestroyedEvenAfterARestart()
    {
        using (Session game = Special("WarZone"))
        {
            Play.Through(game, spare: e => e is TruckBehaviour);
            AssertFailed(game);
            // This restart repeats what Special does: it waits 3.2 seconds for loading, then
            // clicks away the mission bubble.
            game.Run("tap GameController RestartLevel", "wait 3.2", "step", "click 500 500", "step");
            Assert.True(Play.Through(game));
        }
    }

    [Fact]
    public void SpaceIsFoughtAtNightWithLightning()
    {
        using (Session game = Special("Space"))
        {
            GameObject night = GameObject.Find("NightMode(Clone)");
            Assert.Equal(Play.Tank.transform, night.transform.parent);
            bool flashed = false;
            for (int i = 0; i < 60; i++)
            {
                game.Run("step");
                // Any frame with the night overlay inactive counts as a lightning flash, and the
                // |= operator keeps the flag set once it is seen.
                flashed |= !night.activeSelf;
            }
            Assert.True(flashed);
            Assert.True(Play.Through(game));
        }
    }

    [Fact]
    public void BeatingABossGrantsItsTankAndLosingToItFailsTheLevel()
    {
        using (Session game = new Session())
        {
            game.StartLevel("Jungle", 10);
            // The first 900 frames of driving reach the boss introduction screen.
            Play.Drive(game, 900);
            Assert.True(Session.Active("bossShowScreen"));
            Assert.Equal("Never give up", Session.Text("playerMotoText"));
            Assert.Equal("The jungle is mine!", Session.Text("bossMotoText"));
            Assert.Equal("bad_1", GameObject.Find("bossAvatar").renderer.sharedMaterial.mainTexture.name);
            game.Run("tap UI BossMotoContinue", "step");
            Play.Drive(game, 900);
            Assert.True(Session.Active("bossShowScreen"));
            Assert.Equal("The jungle is lost...", Session.Text("bubbleText"));
            Assert.True(Play.Through(game));
            // Achievements are stored as PlayerPrefs integers keyed by name.
            Assert.Equal(1, PlayerPrefs.GetInt("Youre fired!"));
            Assert.Equal(1, PlayerPrefs.GetInt("Lord of War"));
            // Tank 1 is granted on winning, both in the global values and in PlayerPrefs.
            Assert.Equal(1, GameFacade.globalValues.currentTank);
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentTank"));
        }
        using (Session game = new Session())
        {
            game.StartLevel("Jungle", 10);
            Play.Drive(game, 900);
            game.Run("tap UI BossMotoContinue", "step");
            // The boss is spared so that it beats the player.
            Play.Drive(game, 1800, spare: e => e is EnemyBossBehaviour);
            Assert.True(Session.Active("bossShowScreen"));
            Assert.Equal("The jungle swallows you!", Session.Text("bubbleText"));
            // The failed screen waits until the boss screen is continued.
            Assert.False(Session.Active("FailedScreen"));
            game.Run("tap UI BossMotoContinue", "step");
            AssertFailed(game);
            Assert.Equal(0, GameFacade.globalValues.currentTank);
        }
    }

    [Fact]
    public void StoriesOpenTheJungleAndFollowAWonLevelTenAndMarsEndsTheGame()
    {
        using (Session game = new Session())
        {
            game.StartLevel("Jungle", 1);
            Assert.Contains("The war has begun", Session.Text("Text Block/text"));
            // The opening story pauses the game until it closes itself after about 11 seconds.
            Assert.Equal(0, Time.timeScale);
            game.Run("wait 11");
            Assert.False(Session.Active("Story"));
            Assert.Equal(1, Time.timeScale);

            // Setting the level to 10 and restarting skips ahead, so winning leads to the story
            // after level ten. That story then returns to the Menu scene.
            GameFacade.globalValues.currentLevel = 10;
            game.Run("tap GameController RestartLevel", "wait 3.2", "step");
            Assert.True(Play.Through(game));
            game.Run("tap GameController NextLevel", "step");
            Assert.Contains("The enemy retreats into the desert", Session.Text("Text Block/text"));
            game.Run("wait 11", "wait 3.2");
            Assert.Equal("Menu", Engine.SceneName);
        }
        using (Session game = new Session())
        {
            game.StartLevel("Mars", 3);
            Assert.True(Play.Through(game));
            game.Run("tap GameController NextLevel", "step");
            Assert.True(Session.Active("EndGame"));
            Assert.Equal("good_1_win", GameObject.Find("EndGame/avatar").renderer.sharedMaterial.mainTexture.name);
            // Finishing Mars level 3 sets the Lord of War achievement value to 7 and shows the
            // end-game screen in the Game scene.
            Assert.Equal(7, PlayerPrefs.GetInt("Lord of War"));
            Assert.Equal("Game", Engine.SceneName);
        }
    }
}
