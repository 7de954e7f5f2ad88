// The prefab assets and blank placeholder art under the Resources paths the game loads, each built
// from the project's own components the way their users expect.
using System;
using UnityEngine;
using com.torvazo.domain.level.elements.enemies;
using com.torvazo.domain.units.weapons;
using com.torvazo.game.units.bullets;
using com.torvazo.game.units.enemy;
using com.torvazo.game.units.tanks;
using static Build;

/// <summary>
/// Registers, under each Resources path the game loads, a function that builds that asset from the
/// project's own components with Build's helpers. Box gives an object a layer and a square box
/// collider. Bullet, PlayerTank, Enemy and Obstacle each register a family of prefabs: enemies and
/// most obstacles are a root whose first child carries the collider, behaviour and view, and that
/// root is what gets returned. Several builders look up other paths through Asset, so tanks,
/// enemies and the plane point at the bullet and shot prefabs registered here under
/// prefabs/bullets. Program.Start calls Register before loading the first scene.
/// </summary>
static class Prefabs
{
    static void Register(string path, Func<UnityEngine.Object> build) { Engine.RegisterAsset(path, build); }

    public static void Register()
    {
        // The sound source is a bare AudioSource on its own object; Scenes.Splash hands it to
        // SoundController as soundSourcePrefab.
        Register("prefabs/soundSource", () => Add<AudioSource>("soundSource").gameObject);
        // Seven tile collections, each a sprite collection data object with a half-unit sprite
        // size; "JungleTiles Data/JungleTiles" becomes the path "Sprite
        // Collection/fields/JungleTiles Data/JungleTiles".
        foreach (string field in new[] { "JungleTiles Data/JungleTiles", "DesertTilesCollection Data/DesertTilesCollection", "SnowTilesCollection Data/SnowTilesCollection",
            "CityTilesCollection Data/CityTilesCollection", "WarZoneTilesCollection Data/WarZoneTilesCollection", "SpaceSpriteCollection Data/SpaceSpriteCollection", "MarsTilesCollection Data/MarsTilesCollection" })
            Register("Sprite Collection/fields/" + field, () => Set(Add<tk2dSpriteCollectionData>("tiles"), "spriteSize", new Vector2(0.5f, 0.5f)).gameObject);
        // Box acts on the inner "collider" object, and the returned value climbs to its parent, so
        // the prefab root is colliderTile3 with a solid 0.2-unit box on its child in the Obstacle
        // layer.
        foreach (string location in new[] { "warzone", "space", "mars" })
            Register("prefabs/field/obstacles/" + location + "/colliderTile3", () => Box(Obj("collider", Obj("colliderTile3")), "Obstacle", 0.2f, false).transform.parent.gameObject);
        // This registers 60 textures: 10 indices, each with good_ and bad_, and each of those with
        // three endings; i = 3 gives good_3, good_3_win, good_3_lose, bad_3, bad_3_win and
        // bad_3_lose.
        for (int i = 1; i <= 10; i++)
            foreach (string kind in new[] { "good_", "bad_" })
                foreach (string end in new[] { "", "_win", "_lose" })
                {
                    // name is declared inside the loop body, so each lambda keeps its own string;
                    // i is one variable shared by every pass of the for loop, so a lambda that
                    // read i when it ran would see 11.
                    string name = kind + i + end;
                    Register("avatars/" + name, () => new Texture { name = name });
                }
        Register("dot", () => Sprite("dot"));
        Register("prefabs/field/special/Space/NightMode", () => Sprite("NightMode"));

        Register("prefabs/bullets/particle/soldier missile/HitAnimation", () =>
        {
            // The hit animation's _mainParticle is a separate particle system object made as its
            // child.
            ParticleBehaviour hit = Add<ParticleBehaviour>("HitAnimation");
            Set(hit, "_mainParticle", Add<ParticleSystem>("particle", hit).gameObject);
            return hit.gameObject;
        });
        // The shot prefab is only a particle system; tanks and vehicles take it as their firing
        // effect.
        Register("prefabs/bullets/shot", () => Add<ParticleSystem>("shot").gameObject);
        // Bullet("player/missile", ...) registers "prefabs/bullets/player/missile" with a sprite
        // named "missile".
        foreach (string name in new[] { "missile", "shotgun", "flame", "laser" }) Bullet("player/" + name, "BulletPlayer", false);
        foreach (string name in new[] { "missile", "shotgun", "missileEnemy", "laser", "napalm" }) Bullet("enemy/" + name, "BulletEnemy", false);
        // The soldier's bullet is the only one with _hitParticle set to true.
        Bullet("enemy/soldier", "BulletEnemy", true);
        // The napalm patch is a 1-unit trigger box in the BulletEnemy layer; the plane fires it as
        // its bullet.
        Register("prefabs/bullets/enemy/napalmPatch", () => Box(Add<BulletNapalm>("napalm").gameObject, "BulletEnemy", 1, true));

        // The eight player tanks are tank0 to tank7.
        for (int i = 0; i <= 7; i++) PlayerTank(i);
        Enemies();
        Obstacles();
    }

    /// <summary>
    /// The box is size × size in x and y and always 1 deep in z; trigger decides whether it blocks
    /// or only reports overlaps.
    /// </summary>
    static GameObject Box(GameObject go, string layer, float size, bool trigger)
    {
        go.layer = LayerMask.NameToLayer(layer);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(size, size, 1);
        box.isTrigger = trigger;
        return go;
    }

    static void Bullet(string name, string layer, bool hitParticle)
    {
        Register("prefabs/bullets/" + name, () =>
        {
            // The sprite takes the part of the name after the first slash, so "enemy/missileEnemy"
            // makes a sprite named "missileEnemy" with a 0.08-unit trigger box.
            GameObject bullet = Box(Sprite(name.Substring(name.IndexOf('/') + 1)), layer, 0.08f, true);
            Set(bullet.AddComponent<BulletController>(), "_hitParticle", hitParticle);
            return bullet;
        });
    }

    static GameObject Particles(string name, UnityEngine.Object parent)
    {
        // Destroy particles are made inactive, so they stay hidden until the view turns them on.
        return Inactive(Add<ParticleSystem>(name, parent).gameObject);
    }

    static void PlayerTank(int index)
    {
        Register("prefabs/units/tanks/tank" + index, () =>
        {
            // The tank root is in the Player layer and has the Player tag, a solid 0.3 box, a
            // Rigidbody, TankController and TankView.
            GameObject tank = Box(Sprite("tank" + index), "Player", 0.3f, false);
            tank.tag = "Player";
            tank.AddComponent<Rigidbody>();
            tank.AddComponent<TankController>();
            TankView view = tank.AddComponent<TankView>();
            GameObject tracks = Sprite("tracks", tank);
            Add<tk2dSpriteAnimator>("track", tracks);
            Add<ParticleSystem>("dust", Obj("particles", tracks));
            GameObject turret = Sprite("turret", tank);
            // The turret's startPoint sits 0.25 units above the turret.
            Obj("startPoint", turret, 0, 0.25f);
            Set(view, "cats", tracks);
            Set(view, "turrent", turret);
            // The six bullet slots repeat missile at indices 0, 2 and 4; each entry is looked up
            // through Asset, so the player bullet prefabs are the ones registered above.
            Set(view, "bullets", new[] { "missile", "shotgun", "missile", "flame", "missile", "laser" }.Select(b => Asset("prefabs/bullets/player/" + b)));
            // The lambda ignores its argument, so this yields four references to the same shot
            // prefab.
            Set(view, "bulletShots", new[] { 0, 1, 2, 3 }.Select(b => Asset("prefabs/bullets/shot")));
            // Fill runs last, so cats, turrent, bullets and bulletShots keep the values set above,
            // and only fields still empty get new children.
            return Fill(view).gameObject;
        });
    }

    /// <summary>
    /// With no System.Linq import in this file, these are the Select calls here resolve to; they
    /// return arrays, so Set stores a GameObject[] in the field, and f runs once per element.
    /// </summary>
    static GameObject[] Select(this string[] names, Func<string, GameObject> f) { return Array.ConvertAll(names, n => f(n)); }
    static GameObject[] Select(this int[] items, Func<int, GameObject> f) { return Array.ConvertAll(items, i => f(i)); }

    /// <summary>An enemy's root with its behaviour on the first child, as FieldView counts it.</summary>
    static T BuildEnemy<T>(string path, EnemyType type, WeaponType weapon, int point) where T : EnemyController
    {
        // The root takes the enemy's name, for example "soldier", and the collider body becomes
        // its first child.
        GameObject root = Obj(path);
        GameObject body = Box(Sprite("body", root), "Enemy", 0.25f, false);
        body.tag = "Enemy";
        body.AddComponent<Rigidbody>();
        T behaviour = body.AddComponent<T>();
        // Only EnemySoldierBehaviour gets a SoldierView; every other behaviour gets a plain
        // EnemyView.
        EnemyView view = behaviour is EnemySoldierBehaviour ? body.AddComponent<SoldierView>() : body.AddComponent<EnemyView>();
        Set(view, "destroyParticles", Particles("destroyParticles", body));
        EnemyVehicleBehaviour vehicle = behaviour as EnemyVehicleBehaviour;
        // Only behaviours that are EnemyVehicleBehaviour get type, weapon, point and turret parts;
        // for any other behaviour these arguments have no effect here.
        if (vehicle != null)
        {
            Set(behaviour, "_type", type);
            vehicle.Model.weaponType = weapon;
            vehicle.Model.point = point;
            // The parts are set on the view object the behaviour already holds in _view, not on a
            // new component.
            EnemyVehicleView parts = (EnemyVehicleView)Get(behaviour, "_view");
            GameObject turret = Sprite("turret", body);
            Set(parts, "_turret", turret);
            // The turret start point and the sphere both sit 0.2 units up, one from the turret and
            // one from the body.
            Set(parts, "_turretStartPosition", Obj("startPoint", turret, 0, 0.2f).transform);
            Set(parts, "_spherePos", Obj("sphere", body, 0, 0.2f).transform);
            Set(parts, "_bullet", Asset("prefabs/bullets/enemy/missileEnemy"));
            Set(parts, "_bulletShoots", Asset("prefabs/bullets/shot"));
            Set(parts, "_renderObject", body);
        }
        // These three names are passed to Fill as skips, so they stay empty instead of getting new
        // children; every other empty reference gets a child under the body.
        Fill(behaviour, "_targetTransform", "target", "_myTransform");
        return behaviour;
    }

    static void Enemy<T>(string name, EnemyType type, WeaponType weapon, int point, Action<T> extra = null) where T : EnemyController
    {
        Register("prefabs/enemy/" + name, () =>
        {
            T behaviour = BuildEnemy<T>(name, type, weapon, point);
            if (extra != null) extra(behaviour);
            // The registered asset is the root, which is the parent of the body that carries the
            // behaviour.
            return behaviour.transform.parent.gameObject;
        });
    }

    static void Enemies()
    {
        Enemy<EnemySoldierBehaviour>("soldier", EnemyType.eSoldier, WeaponType.eMissile, 50);
        Enemy<EnemySoldierTestBehaviour>("soldier2", EnemyType.eLimoSoldier, WeaponType.eMissile, 50);
        // standsold is built the same way as soldier, except that extra turns enemyWalk off.
        Enemy<EnemySoldierBehaviour>("standsold", EnemyType.eStandSold, WeaponType.eMissile, 50, s => s.enemyWalk = false);
        Enemy<EnemyVehicleBehaviour>("bike", EnemyType.eQuadbike, WeaponType.eMissile, 100);
        Enemy<EnemyVehicleBehaviour>("cannon", EnemyType.eMountedCannon, WeaponType.eDoubleMissile, 150);
        Enemy<EnemyRobotBehaviour>("robot", EnemyType.eRobot, WeaponType.eLaserCannon, 200);
        Enemy<EnemyHeliBehaviour>("heli", EnemyType.eHelicopter, WeaponType.eMissile, 200);
        Enemy<EnemyStandHeliBehaviour>("standheli", EnemyType.eStandHeli, WeaponType.eMissile, 200);
        WeaponType[] weapons = { WeaponType.eMissile, WeaponType.eShotgun, WeaponType.eDoubleMissile, WeaponType.eFlamethrower, WeaponType.eTripleMissile, WeaponType.eLaserCannon };
        // Worked values: i = 1 gives eTank1, eMissile and 200 points; i = 7 gives eTank7,
        // weapons[0] = eMissile and 500; i = 9 gives eTank9, weapons[2] = eDoubleMissile and 600.
        for (int i = 1; i <= 9; i++) Enemy<EnemyTankBehaviour>("tankEnemy" + i, EnemyType.eTank1 + i - 1, weapons[(i - 1) % 6], 150 + 50 * i);
        Enemy<EnemyBossBehaviour>("tankEnemy10", EnemyType.eTank10, WeaponType.eTripleMissile, 1000);
        Enemy<AlienBehaviour>("Alien", EnemyType.eAlien, WeaponType.eMissile, 100, a =>
        {
            // The alien's _model is replaced with a fresh EnemyVehicleModel worth 100 points.
            Set(a, "_model", new EnemyVehicleModel { point = 100 });
            a.collider.isTrigger = true; // it leaps onto the tank
        });
        Register("prefabs/enemy/plane", () =>
        {
            // The plane is a single rotated sprite with the Jet tag; no child body, collider or
            // Rigidbody is added.
            GameObject plane = Sprite("plane");
            plane.tag = "Jet";
            plane.transform.localEulerAngles = new Vector3(0, 0, 90);
            EnemyPlaneBehaviour behaviour = plane.AddComponent<EnemyPlaneBehaviour>();
            EnemyVehicleView parts = (EnemyVehicleView)Get(behaviour, "_view");
            Set(parts, "_bullet", Asset("prefabs/bullets/enemy/napalmPatch"));
            // The napalm patch is launched from the plane's own transform.
            Set(parts, "_turretStartPosition", plane.transform);
            return plane;
        });
    }

    /// <summary>A breakable obstacle: a root with the obstacle's behaviour on its first child.</summary>
    static T Obstacle<T>(string name, string layer = "Obstacle", float health = 2) where T : EnemyController
    {
        // The root and its sprite child share the name; the child gets the box, a kinematic
        // Rigidbody, the behaviour, its health and an EnemyView.
        GameObject body = Box(Sprite(name, Obj(name)), layer, 0.3f, false);
        body.AddComponent<Rigidbody>().isKinematic = true;
        T behaviour = body.AddComponent<T>();
        behaviour.health = health;
        Set(body.AddComponent<EnemyView>(), "destroyParticles", Particles("destroyParticles", body));
        return Fill(behaviour);
    }

    static void Obstacle(string path)
    {
        // The object name is the last path segment, so
        // "prefabs/field/obstacles/space/SpaceStation1" builds "SpaceStation1".
        Register(path, () => Obstacle<ObstacleBehaviour>(path.Substring(path.LastIndexOf('/') + 1)).transform.parent.gameObject);
    }

    static void Obstacles()
    {
        foreach (string name in new[] { "JungleTree", "DesertTree", "TankDefence", "space/SpaceStation1", "space/SpaceStation2" }) Obstacle("prefabs/field/obstacles/" + name);
        for (int i = 1; i <= 15; i++) Obstacle("prefabs/field/obstacles/buildings/building" + i);
        for (int i = 1; i <= 10; i++) Obstacle("prefabs/field/special/city/car" + i);
        // The grass entries are plain sprites with no collider or behaviour.
        for (int i = 1; i <= 3; i++) { string name = "grass" + i; Register("prefabs/field/obstacles/buildings/" + name, () => Sprite(name)); }
        Obstacle("prefabs/field/special/desert/desertStone");
        for (int i = 1; i <= 6; i++)
        {
            string name = "desertStone" + i;
            // The six numbered desert stones use DesertStoneBehaviour with health 1, while the
            // plain desertStone keeps the default of 2.
            Register("prefabs/field/special/desert/" + name, () => Obstacle<DesertStoneBehaviour>(name, "Obstacle", 1).transform.parent.gameObject);
        }
        Register("prefabs/field/special/desert/bluePrint", () =>
        {
            BluePrintBehaviour blueprint = Fill(Add<BluePrintBehaviour>("bluePrint"));
            // The blueprint's collider is 0.3 × 0.3 × 2, with no layer or trigger setting.
            blueprint.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 2);
            return blueprint.gameObject;
        });
        Register("prefabs/items/separator", () => Sprite("separator"));
        // The health pack is a 0.2 trigger box in the Default layer, and its behaviour is filled.
        Register("prefabs/items/healthPack", () => Fill(Box(Sprite("healthPack"), "Default", 0.2f, true).AddComponent<HealthPackBehaviour>()).gameObject);
        Register("prefabs/field/special/prison", () =>
        {
            PrisonBehaviour prison = Obstacle<PrisonBehaviour>("prison", "Obstacle", 2);
            // The prison's _sprite is pointed at the body's own sprite.
            prison._sprite = prison.GetComponent<tk2dSprite>();
            return prison.transform.parent.gameObject;
        });
        Register("prefabs/field/special/prisoner", () =>
        {
            GameObject prisoner = Box(Obj("prisoner"), "Default", 0.3f, true);
            prisoner.AddComponent<Rigidbody>().isKinematic = true;
            PrisonerBehaviour behaviour = Fill(prisoner.AddComponent<PrisonerBehaviour>());
            // These four transforms are the children Fill created; the lines place them 0.1 units
            // left, right, up and down of the prisoner.
            behaviour.leftPosition.localPosition = new Vector3(-0.1f, 0, 0);
            behaviour.rightPosition.localPosition = new Vector3(0.1f, 0, 0);
            behaviour.upPosition.localPosition = new Vector3(0, 0.1f, 0);
            behaviour.downPosition.localPosition = new Vector3(0, -0.1f, 0);
            return prisoner;
        });
        Register("prefabs/field/special/radar", () =>
        {
            RadarBehaviour radar = Obstacle<RadarBehaviour>("radar", "Enemy", 2);
            Inactive(radar.defenseOffGO);
            // The child Fill made for _sprite is destroyed, so that reference is taken over by the
            // shield's sprite.
            UnityEngine.Object.DestroyImmediate(radar._sprite.gameObject);
            radar._sprite = radar.defenseOnGO.GetComponent<tk2dSprite>(); // the shield, hidden once destroyed
            Inactive(radar.radarDestroy);
            return radar.transform.parent.gameObject;
        });
        Register("prefabs/field/special/warzone/truck", () =>
        {
            GameObject truck = Box(Obj("truck"), "Enemy", 0.3f, false);
            // The truck root itself holds the Enemy-layer box and is turned 270 degrees; its front
            // check point sits 0.2 units along x.
            truck.transform.localEulerAngles = new Vector3(0, 0, 270);
            truck.AddComponent<Rigidbody>().isKinematic = true;
            TruckBehaviour behaviour = truck.AddComponent<TruckBehaviour>();
            behaviour._checkCollider = Obj("front", truck, 0.2f, 0).transform;
            // After Fill creates _destroySprite, the truck hides it.
            Inactive((GameObject)Get(Fill(behaviour), "_destroySprite"));
            return truck;
        });
        Register("prefabs/field/special/city/limousine", () =>
        {
            GameObject limousine = Obj("limousine");
            LimousineBehaviour behaviour = limousine.AddComponent<LimousineBehaviour>();
            // The limousine root holds only the behaviour and a scanner point 0.2 units behind it;
            // the hit box, LimousineController with 5 health and the view are on the body child.
            behaviour.EnemyScaner = Obj("scanner", limousine, -0.2f, 0).transform;
            GameObject body = Box(Sprite("body", limousine), "Enemy", 0.25f, false);
            body.AddComponent<Rigidbody>().isKinematic = true;
            body.AddComponent<LimousineController>().health = 5;
            Set(body.AddComponent<EnemyView>(), "destroyParticles", Particles("destroyParticles", body));
            return limousine;
        });
    }
}
