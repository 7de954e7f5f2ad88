/*
 * Plays levels through a Session by running scripted commands (waits, steps, touches, lifts and
 * taps). Each test then checks the scene, the model's score, the PlayerPrefs counters and the log
 * lines the session collects in Output. The tank is driven by dragging a touch up from y 150 to y
 * 250. Wherever a scene change passes through the loading screen, the tests wait 3.2 s.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using com.torvazo.domain.units.weapons;
using com.torvazo.game.units.bullets;
using com.torvazo.domain.level.elements.enemies;

public class LevelTests
{
    /// <summary>
    /// Bullets are counted as active scene objects on the named layer that carry a
    /// BulletController, so a weapon's shot is measured by the bullets it leaves in the scene.
    /// </summary>
    static int Bullets(string layer)
    {
        return Engine.SceneObjects().Count(go => go.activeInHierarchy && go.layer == LayerMask.NameToLayer(layer) && go.GetComponent<BulletController>() != null);
    }

    [Fact]
    public void AWonLevelShowsItsResultSavesItAndOpensTheNextLevel()
    {
        using (Session game = new Session())
        {
            game.StartLevel("Jungle", 1, false);
            // A level starts at 1000 points. After an 11 s wait, 3 more seconds are expected to
            // cost between 14 and 21 points, about 5 to 7 points a second.
            Assert.Equal(1000, GameFacade.instance.model.currentPoint);
            game.Run("wait 11");
            int before = GameFacade.instance.model.currentPoint;
            game.Run("wait 3");
            Assert.InRange(before - GameFacade.instance.model.currentPoint, 14, 21);
            Assert.True(Play.Through(game));

            int score = GameFacade.instance.model.currentPoint;
            // The win must show the same score on the result screen and in the saved progress
            // file. The Warming up counter must become 1, and the analytics line must report
            // completion.
            Assert.Equal(score.ToString(), Session.Text("CompleteFinish/textScore"));
            Assert.True(Session.Active("CompleteFinish/mainStars 1"));
            Assert.Contains("<integer>" + score + "</integer>", File.ReadAllText(Path.Combine(game.DataPath, "ProgressGame.txt")));
            Assert.Equal(1, PlayerPrefs.GetInt("Warming up"));
            Assert.Contains("[analytics] Level_1_end {Level_Complete=True", game.Output);

            // Back in the menu, level 1 shows the saved score and level 2's button is enabled.
            // Winning level 2 lets NextLevel load level 3 in the Game scene.
            game.Run("tap GameController LoadMenu", "wait 3.2", "tap Menu InitLocationBtn", "tap Menu InitLevelType Jungle");
            Assert.Equal(score.ToString(), Session.Text("Level 1/highScoreText"));
            Assert.True(Session.Find<tk2dButton>("Level 2/btn").enabled);
            game.Run("tap Menu LoadLevel 2", "wait 3.2", "step");
            Assert.True(Play.Through(game));
            game.Run("tap GameController NextLevel", "wait 3.2", "step");
            Assert.Equal(3, GameFacade.globalValues.currentLevel);
            Assert.Equal("Game", Engine.SceneName);
        }
    }

    [Fact]
    public void ALostLevelShowsTheFailedScreenAndRestarts()
    {
        using (Session game = new Session())
        {
            game.StartLevel("Jungle", 2);
            // Driving without shooting and then waiting 20 s is expected to end with the tank
            // lost.
            Play.Drive(game, 110, shoot: false);
            game.Run("wait 20");
            Assert.True(Session.Active("FailedScreen"));
            // The failed screen stops the game clock by setting timeScale to 0.
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("[speaker] Lose volume 1", game.Output);
            Assert.Contains("[analytics] Level_2_end {Level_Complete=False", game.Output);
            game.Run("tap GameController RestartLevel", "wait 3.2", "step");
            Assert.Equal("Game", Engine.SceneName);
            // After a restart the tank is back at its full health of 10 and the failed screen is
            // gone.
            Assert.Equal(10, Play.Tank.health);
            Assert.False(Session.Active("FailedScreen"));
        }
    }

    [Fact]
    public void WaterSlowsTheTankSoldiersAreRunOverAndAHealthPackHealsOnce()
    {
        using (Session game = new Session())
        {
            game.StartLevel("Jungle", 1);
            game.Run("wait 11", "touch 1 150 150", "step", "touch 1 150 250");
            bool slowed = false, healed = false;
            for (int i = 0; i < 150; i++)
            {
                // Once past y 3.2 at full health the tank takes 4 damage, so a health pack met
                // later has something to heal.
                if (Play.Tank.transform.position.y > 3.2f && Play.Tank.health == 10) Play.Tank.hit("test", 4);
                float health = Play.Tank.health;
                game.Run("step");
                float y = Play.Tank.transform.position.y;
                // Somewhere between y 2.1 and y 2.4 the tank must run at half speed at least once.
                if (y > 2.1f && y < 2.4f) slowed |= Play.Tank.speedCoefficient == 0.5f;
                if (GameFacade.instance.model.HealthPackUse == 1 && !healed)
                {
                    healed = true;
                    // The first use heals 2.5, capped at 10. From 6 health (10 minus the 4 damage)
                    // it gives 8.5.
                    Assert.Equal(System.Math.Min(health + 2.5f, 10), Play.Tank.health);
                }
            }
            Assert.True(slowed && healed);
            // After that stretch the speed coefficient must be back to 1.
            Assert.Equal(1f, Play.Tank.speedCoefficient);
            Assert.Contains("[speaker] SmashSoldier volume 1", game.Output);
            Assert.Equal(1, PlayerPrefs.GetInt("Norris"));

            float after = Play.Tank.health;
            // Driving back down over the same ground must not use the pack again, and health must
            // not rise.
            game.Run("lift 1", "step", "touch 1 150 150", "step", "touch 1 150 50", "wait 1.5", "lift 1", "step");
            Assert.Equal(1, GameFacade.instance.model.HealthPackUse);
            Assert.True(Play.Tank.health <= after);
        }
    }

    [Fact]
    public void ObstaclesBreakButShotgunPelletsDoNotHurtThem()
    {
        using (Session game = new Session())
        {
            // Without unlockTank, weapon 1 is disabled (see the weapons test below), so it is set
            // before the level starts.
            GameFacade.globalValues.unlockTank = true;
            game.StartLevel("Jungle", 2);
            game.Run("touch 1 150 150", "step", "touch 1 150 250", "wait 1", "lift 1", "step");
            ObstacleBehaviour tree = GameObject.Find("JungleTree").GetComponent<ObstacleBehaviour>();
            game.Run("tap UI ChooseWeapon 1");
            // Sixty frames of shotgun fire at the tree must leave its health at 2.
            for (int i = 0; i < 60; i++) game.Run("touch 2 " + Session.Screen(tree.transform.position), "step");
            Assert.Equal(2f, tree.health);
            game.Run("lift 2", "step", "tap UI ChooseWeapon 0");
            // Weapon 0 then destroys the tree. A destroyed Unity object compares equal to null.
            for (int i = 0; i < 60; i++) game.Run("touch 2 " + Session.Screen(tree.transform.position), "step");
            Assert.True(tree == null);
        }
    }

    [Fact]
    public void OnlyTheTanksWeaponsAreOfferedAndEachFiresItsBullets()
    {
        using (Session game = new Session(false))
        {
            Directory.CreateDirectory(game.DataPath);
            // The prefs file is written before Begin, so the game reads CurrentTank=5 at start.
            File.WriteAllText(Path.Combine(game.DataPath, "PlayerPrefs.txt"), "CurrentTank=5\n");
            game.Begin();
            game.StartLevel("Jungle", 2);
            Assert.True(Session.Find<tk2dUIItem>("Weapon 5").enabled);
            // Active player bullets after one shot, for weapon types 0 to 5. eShotgun, type 1, is
            // expected to fire 21 pellets at once.
            int[] expected = { 1, 21, 2, 1, 3, 1 };
            for (int weapon = 0; weapon < 6; weapon++)
            {
                game.Run("tap UI ChooseWeapon " + weapon, "wait 1", "touch 2 900 500", "step", "lift 2", "step");
                Assert.Equal(expected[weapon], Bullets("BulletPlayer"));
                Assert.Equal((WeaponType)weapon, Play.Tank.weapon.type);
                game.Run("wait 1");
            }
            // The chosen weapon survives a restart: the tank carries eShotgun and the toggle group
            // shows index 1.
            game.Run("tap UI ChooseWeapon 1", "tap GameController RestartLevel", "wait 3.2", "step");
            Assert.Equal(WeaponType.eShotgun, Play.Tank.weapon.type);
            Assert.Equal(1, GameFacade.instance.gameController.uiController.GetComponentInChildren<tk2dUIToggleButtonGroup>().SelectedIndex);
            Play.Drive(game, 600);
            Assert.True(PlayerPrefs.GetInt("Drive-by-Killa") > 0);
        }
        // A fresh session without that prefs file enables weapon 0 but not weapon 1.
        using (Session game = new Session())
        {
            game.StartLevel("Jungle", 2);
            Assert.True(Session.Find<tk2dUIItem>("Weapon 0").enabled);
            Assert.False(Session.Find<tk2dUIItem>("Weapon 1").enabled);
        }
    }

    [Fact]
    public void PauseFreezesTheLevelAndContinueResumesIt()
    {
        using (Session game = new Session())
        {
            game.StartLevel("Jungle", 2);
            game.Run("touch 1 150 150", "step", "touch 1 150 250", "wait 0.5", "tap Options Pause");
            // The position and score taken at the pause must hold through 2 s of waiting, and the
            // tank must move on after Continue.
            Vector3 tank = Play.Tank.transform.position;
            int score = GameFacade.instance.model.currentPoint;
            game.Run("wait 2");
            Assert.True(Session.Active("PauseMenu"));
            Assert.Equal(tank, Play.Tank.transform.position);
            Assert.Equal(score, GameFacade.instance.model.currentPoint);
            game.Run("tap Options Continue", "wait 0.5");
            Assert.False(Session.Active("PauseMenu"));
            Assert.True(Play.Tank.transform.position.y > tank.y);

            // Sound switched off and on while a clip plays: its source goes back to the pool once.
            game.Run("tap UI ChooseWeapon 0", "tap Options SoundOff", "tap Options SoundOn", "wait 1.5");
            // The private pool is read by reflection. A source returned twice would appear twice
            // in the list, making the distinct count smaller.
            List<AudioSource> free = (List<AudioSource>)typeof(SoundController).GetField("_freeAudioSource", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SoundController.instance);
            Assert.Equal(free.Count, free.Distinct().Count());
        }
    }

    [Theory]
    [InlineData(EnemyType.eSoldier)]
    [InlineData(EnemyType.eStandSold)]
    [InlineData(EnemyType.eQuadbike)]
    [InlineData(EnemyType.eMountedCannon)]
    [InlineData(EnemyType.eRobot)]
    [InlineData(EnemyType.eHelicopter)]
    [InlineData(EnemyType.eStandHeli)]
    [InlineData(EnemyType.eTank1)]
    [InlineData(EnemyType.eTank2)]
    [InlineData(EnemyType.eTank3)]
    [InlineData(EnemyType.eTank4)]
    [InlineData(EnemyType.eTank5)]
    [InlineData(EnemyType.eTank6)]
    [InlineData(EnemyType.eTank7)]
    [InlineData(EnemyType.eTank8)]
    [InlineData(EnemyType.eTank9)]
    [InlineData(EnemyType.eAlien)]
    [InlineData(EnemyType.eJet)]
    public void EveryEnemyKindWakesAndHurtsTheTank(EnemyType type)
    {
        using (Session game = new Session())
        {
            game.StartLevel("Jungle", 2);
            GameObject enemy = com.torvazo.game.field.enemies.EnemyFactory.instance.GetEnemy(type);
            // The enemy is placed 0.4 to the right of the tank and 0.9 above it.
            enemy.transform.position = Play.Tank.transform.position + new Vector3(0.4f, 0.9f, -0.1f);
            // Runs up to 900 frames and stops as soon as the tank is hurt or gone.
            for (int i = 0; i < 900 && Play.Tank != null && Play.Tank.health == 10; i++) game.Run("step");
            Assert.True(Play.Tank == null || Play.Tank.health < 10);
            EnemyVehicleBehaviour vehicle = enemy.GetComponentInChildren<EnemyVehicleBehaviour>();
            // Every vehicle enemy except the eStandHeli behaviour must have woken up.
            if (vehicle != null && !(vehicle is EnemyStandHeliBehaviour)) Assert.False(vehicle.Model.sleep);
            if (type == EnemyType.eSoldier)
            {
                Assert.Contains(Engine.SceneObjects(), go => go.name == "HitAnimation(Clone)" && go.activeSelf);
                // Shots and field rows leave no empty objects behind.
                Assert.DoesNotContain(Engine.SceneObjects(), go => go.name == "New Game Object");
                // Two bullets in one frame destroy the soldier once.
                int from = game.Output.Length, score = GameFacade.instance.model.currentPoint;
                // Two hits of 10 in the same frame must log the yell once and add the enemy's
                // points to the score once.
                vehicle.hit("first", 10);
                vehicle.hit("second", 10);
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.Output.Substring(from), "SoldierYelling"));
                Assert.Equal(score + vehicle.Model.point, GameFacade.instance.model.currentPoint);
            }
            // The helicopter sound is expected at half volume, and the jet is expected to set the
            // Top Gun counter to 1.
            if (type == EnemyType.eHelicopter) Assert.Contains("[speaker] Helicopter volume 0.5", game.Output);
            if (type == EnemyType.eJet) Assert.Equal(1, PlayerPrefs.GetInt("Top Gun"));
        }
    }
}
