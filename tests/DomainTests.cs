/*
 * Checks level and unit data through the game's own loaders. Each level the menu offers loads a
 * 24-row field with its obstacles and enemies. Layer names resolve to obstacle and enemy kinds
 * according to the current location, and the settings cover every enemy and weapon. The tests also
 * check a weapon's reload timing and how the section counter raises SeparatorsChanged as the
 * enemies between separators are removed. Only that last test advances frames with game.Run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using com.torvazo.domain.level;
using com.torvazo.domain.level.elements.enemies;
using com.torvazo.domain.level.elements.obstacles;
using com.torvazo.domain.units.enemies;
using com.torvazo.domain.units.weapons;

public class DomainTests
{
    [Fact]
    public void EveryLevelTheMenuOffersLoadsItsRowsObstaclesAndEnemies()
    {
        using (new Session(false))
        {
            // Mars is walked through levels 1 to 3 only, and every other location through levels 1
            // to 10.
            for (LevelType type = LevelType.eJungle; type <= LevelType.eMars; type++)
                for (int level = 1; level <= (type == LevelType.eMars ? 3 : 10); level++)
                {
                    // The current location is set before each load, because name lookups depend on
                    // it, as the next test shows.
                    GameFacade.globalValues.currentLevelType = type;
                    LevelsInfo.instance.loadLevel(type, level);
                    LevelInfo info = LevelsInfo.instance.getLevelInfo();
                    // The field is 24 rows of 4 tiles. Asking for row 24, one past the end, is
                    // expected to give null rather than throw.
                    Assert.Equal(24, info.getFieldLength());
                    Assert.Equal(4, info.getTiles(0).Count);
                    Assert.Null(info.getTiles(24));
                    Assert.Equal(2, info.getObstacles().Count(o => o.type == ObstacleType.eSeparator));
                    Assert.Contains(info.getObstacles(), o => o.type == ObstacleType.eHealthPack);
                    Assert.NotEmpty(info.getEnemies());
                    // An eTank10 enemy is expected exactly in each location's tenth level and in
                    // every Mars level, and nowhere else.
                    Assert.Equal(level == 10 || type == LevelType.eMars, info.getEnemies().Any(e => e.type == EnemyType.eTank10));
                }
            // Checked once, after the last load, which is Mars level 3.
            Assert.Equal(7, GameFacade.globalValues.bossIndex);
        }
    }

    [Fact]
    public void ANameTwoLocationsShareBelongsToTheCurrentLocation()
    {
        using (new Session(false))
        {
            // tankDefence belongs to both Space and WarZone, so getType answers by
            // globalValues.currentLevelType.
            GameFacade.globalValues.currentLevelType = LevelType.eSpace;
            Assert.Equal(ObstacleInfo.ObstacleType.Space, ObstacleInfo.getType("tankDefence"));
            Assert.Equal(ObstacleInfo.ObstacleType.Space, ObstacleInfo.getType("spaceStation1"));
            GameFacade.globalValues.currentLevelType = LevelType.eWarZone;
            Assert.Equal(ObstacleInfo.ObstacleType.WarZone, ObstacleInfo.getType("tankDefence"));
            GameFacade.globalValues.currentLevelType = LevelType.eMars;
            Assert.Equal(ObstacleInfo.ObstacleType.Mars, ObstacleInfo.getType("spaceStation2"));
            // A name that belongs to one location keeps its own kind whatever location is current:
            // car4 stays City while Mars is current.
            Assert.Equal(ObstacleInfo.ObstacleType.City, ObstacleInfo.getType("car4"));
            Assert.Equal(ObstacleInfo.ObstacleType.Common, ObstacleInfo.getType("prison"));
            // Unknown names, including bare numbers, are expected to give Unknown rather than
            // fail.
            Assert.Equal(ObstacleInfo.ObstacleType.Unknown, ObstacleInfo.getType("cityObstacle"));
            Assert.Equal(ObstacleInfo.ObstacleType.Unknown, ObstacleInfo.getType("1"));
            Assert.Equal(EnemyInfo.EnemyType.Enemy, EnemyInfo.getType("limoTank2"));
            Assert.Equal(EnemyInfo.EnemyType.Unknown, EnemyInfo.getType("none"));

            LevelInfo level = new LevelInfo();
            // Mars is still current here. spaceStation1 parses as a Mars obstacle, tank3 as an
            // enemy whose x of 10.5 is expected to come out as 10, and the layer named 2 adds
            // nothing.
            level.parseElements("<l><layer name=\"spaceStation1\" position=\"1024,512\"/><layer name=\"tank3\" position=\"10.5,20\"/><layer name=\"2\" position=\"0,0\"/></l>");
            Assert.Equal(ObstacleMars.eSpaceStation1, level.getObstacles().Single().obstacleMars);
            Assert.Equal(ObstacleType.eMarsObstacle, level.getObstacles().Single().type);
            Assert.Equal(10, level.getEnemies().Single().x);
            Assert.Equal(EnemyType.eTank3, level.getEnemies().Single().type);
        }
    }

    [Fact]
    public void SettingsCoverEveryEnemyAndWeapon()
    {
        using (new Session(false))
        {
            EnemySettings.instance.Load();
            WeaponsInfo.instance.Load();
            // Every EnemyType except eNone must have settings, and eNone must have none.
            foreach (EnemyType type in System.Enum.GetValues(typeof(EnemyType)))
                Assert.Equal(type != EnemyType.eNone, EnemySettings.instance.enemySettings.ContainsKey(type));
            Assert.Equal(6, WeaponsInfo.instance.weaponsInfo.Count);
            Assert.Equal(0, EnemySettings.instance.enemySettings[EnemyType.eStandSold].speed);
            Assert.Equal(1.5f, EnemySettings.instance.enemySettings[EnemyType.eSoldier].weaponInfo.reloadTime);
        }
    }

    [Fact]
    public void AWeaponFiresAgainOnlyAfterItsReloadTime()
    {
        // Trace with a reload time of 0.5: after firing, 0.3 s of reloading is not enough, and a
        // second 0.3 (0.6 in all) is.
        Weapon weapon = new Weapon(WeaponType.eLaserCannon, new WeaponInfo { reloadTime = 0.5f, damage = 2 });
        Assert.True(weapon.canFire());
        weapon.fire();
        Assert.False(weapon.canFire());
        weapon.reload(0.3f);
        Assert.False(weapon.canFire());
        weapon.reload(0.3f);
        Assert.True(weapon.canFire());
        // The angle is in degrees from the positive x axis around the second point: straight up
        // gives 90 and negative x gives 180, checked to three decimals.
        Assert.Equal(90f, VectorUtils.calculateAngle(new Vector3(0, 1, 0), Vector3.zero), 3);
        Assert.Equal(180f, VectorUtils.calculateAngle(new Vector3(-2, 0, 0), Vector3.zero), 3);
        Assert.Equal(new Vector3(1, 5, 3), new Vector3(1, 2, 3).SetY(5));
    }

    [Fact]
    public void SectionsOpenOneAfterAnotherAsTheirEnemiesFall()
    {
        using (Session game = new Session())
        {
            game.StartLevel("Jungle", 2);
            EnemiesCountController counter = EnemiesCountController.instance;
            List<int> raised = new List<int>();
            counter.SeparatorsChanged += raised.Add;
            counter.Reset();
            // Separators are added out of order, at y 8 and then y 4. The low enemy at y 2 sits
            // below both, and the high one at y 10 above both.
            counter.AddSeparator(new Vector3(0, 8));
            counter.AddSeparator(new Vector3(0, 4));
            GameObject low = new GameObject("low"), high = new GameObject("high");
            low.transform.position = new Vector3(0, 2);
            high.transform.position = new Vector3(0, 10);
            counter.AddEnemies(low);
            counter.AddEnemies(high);
            counter.LinkSeparatorEnemies();
            // Linking alone raises no event; the first SeparatorsChanged arrives on the next
            // frame.
            Assert.Empty(raised);
            // The first step raises the event once, with 0, and the separators read back sorted as
            // 4, 8.
            game.Run("step");
            Assert.Equal(new[] { 0 }, raised);
            Assert.Equal(new[] { 4f, 8f }, counter.separators);

            // Removing an object that was never added is expected to change nothing.
            counter.RemoveEnemies(new GameObject("never counted"));
            // Once the low enemy is gone the next step reports 2. couldFinish stays false until
            // the high enemy is removed as well, and the reported value then stays 2.
            counter.RemoveEnemies(low);
            game.Run("step");
            Assert.Equal(2, raised.Last());
            Assert.False(counter.couldFinish);
            counter.RemoveEnemies(high);
            game.Run("step");
            Assert.Equal(2, raised.Last());
            Assert.True(counter.couldFinish);
            counter.SeparatorsChanged -= raised.Add;
        }
    }
}
