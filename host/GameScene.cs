/*
 * Builds the endless-game scene in code, doing the wiring a designer would do in the editor. Build
 * first sets the 2D layer collision matrix. It then creates the prefabs (player shots, explosions,
 * enemies and their drops, and devices with minimap markers), the player with its camera,
 * post-processing and HUD screens, and the arena. Each component receives its references through
 * an Add callback, so everything a component points to is created before it. Build calls its
 * helpers in a fixed order: BuildPause needs the RuntimeUIScript that BuildHud adds. Unity's
 * Random is seeded last with the fixed layout seed.
 */
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>Scene 1, the endless game, as a designer wires it in the editor.</summary>
    public static class GameScene
    {
        /// <summary>
        /// Unity layer indices, used both for object layers and for the collision rules in
        /// SetLayerCollisions.
        /// </summary>
        public const int PlayerLayer = 8, PlayerShots = 9, EnemyLayer = 10, Pickups = 11, EnemyShots = 12, Devices = 13, ShieldLayer = 15, TurretShots = 16;
        public static readonly Vector2 SpawnerPosition = new Vector2(0, 30);
        /// <summary>
        /// Eight positions, each of which gets a "deviceSpawner"-tagged object. Both allDevices and
        /// the generator's devices list also hold eight entries.
        /// </summary>
        public static readonly Vector2[] DeviceSpawners =
        {
            new Vector2(-20, 5), new Vector2(20, 5), new Vector2(-20, -15), new Vector2(20, -15),
            new Vector2(0, -20), new Vector2(-35, 20), new Vector2(35, 20), new Vector2(0, -40),
        };
        public static readonly Vector2 GeneratorPosition = new Vector2(0, -60);
        /// <summary>The layout's seed: devices stand at the same spawners in every game.</summary>
        public const int LayoutSeed = 7;

        /// <summary>
        /// Palette passed to the bullet, missile, muzzle flash and player. Rgb turns the bytes into
        /// 0–1 colours, so Ultra is plain white.
        /// </summary>
        static readonly Color Cyan = Rgb(0, 255, 253), Orange = Rgb(255, 209, 73), Pink = Rgb(255, 0, 152), Purple = Rgb(217, 85, 255), Ultra = Rgb(255, 255, 255);

        public static void Build()
        {
            // The collision matrix is set before any body is created.
            SetLayerCollisions();
            // The music mixer group is created with its own mixer and handed to heroPlayer as
            // musicMixerGroup.
            var mixer = new AudioMixerGroup { name = "Music", audioMixer = new AudioMixer { name = "Mixer" } };
            var ground = new Material("ground");
            var stars = new Material("stars");
            var walls = new Material("walls");
            // Uses the same ground material that GridModifier later receives.
            Obj("Ground").Add<MeshRenderer>(r => r.sharedMaterial = ground);

            // Prefabs.
            GameObject bulletExplosion = Explosion("BulletExplosion", 0.5f, e => e.playerBullet = true);
            // Player bullets sit on the PlayerShots layer: solid, radius 0.25, mass 3.
            GameObject bullet = Prefab(Body("Bullet", "bullet", PlayerShots, 0.25f, mass: 3));
            bullet.Add<bulletScript>(b => { b.lifetime = 2; b.blue = Cyan; b.orange = Orange; b.pink = Pink; b.purple = Purple; b.ultra = Ultra; b.bulletExplosion = bulletExplosion; });
            GameObject missile = Prefab(Body("Missile", "missile", PlayerShots, 0.4f, mass: 4));
            // The missile turns at 360 degrees per second, lives 3 seconds and has its own
            // explosion prefab.
            missile.Add<MissileScript>(m =>
            {
                m.rotationSpeed = 360; m.lifetime = 3; m.blue = Cyan; m.orange = Orange; m.pink = Pink; m.purple = Purple; m.ultra = Ultra;
                // layertohit is a layer bitmask: 1 << 10 is 1024, which selects only the enemy
                // layer.
                m.explosionSound = Clip("missile explosion"); m.expForce = 50; m.layertohit = 1 << EnemyLayer; m.missileExplosion = MissileExplosion();
            });
            GameObject playerDeath = Explosion("PlayerDeath", 2f, e => e.playerDeath = true);
            // Enemies also builds the orbs, power-ups and projectiles that the enemies use or
            // drop.
            GameObject[] enemies = Enemies();
            // markers comes back as one minimap marker per device, in the same order as the
            // devices.
            GameObject[] devices = DevicePrefabs(out GameObject[] markers);

            // The player.
            GameObject cam = Obj("Main Camera");
            cam.Add<AudioSource>();
            // Tag "player" on layer 8. By the collision rules below, pickups collide with this
            // layer only.
            GameObject player = Obj("Player", null, 0, 0, "player", PlayerLayer);
            // Frozen rotation keeps the player's body from spinning on contact.
            Rigidbody2D body = player.Add<Rigidbody2D>(r => r.constraints = RigidbodyConstraints2D.FreezeRotation);
            player.Add<CircleCollider2D>(c => c.radius = 0.6f);
            player.Add<SpriteRenderer>(s => s.color = Cyan);
            // The player's AudioSource holds a 180-second theme clip.
            player.Add<AudioSource>(a => a.clip = Clip("endless theme", 180));
            player.Add<UnityEngine.InputSystem.PlayerInput>();
            // The fire point sits 1.2 units above the player, at the same offset as the muzzle
            // flash below.
            GameObject firePoint = Obj("FirePoint", player.transform, 0, 1.2f);

            GameObject vcam = Obj("CM vcam");
            // The virtual camera follows the player through a framing transposer, and
            // cameraController is given a field of view from 50 to 70 that starts at 60.
            CinemachineVirtualCamera cvc = vcam.Add<CinemachineVirtualCamera>(c => c.Follow = player.transform);
            cvc.AddCinemachineComponent<CinemachineFramingTransposer>();
            vcam.Add<cameraController>(c => { c.cam = cvc; c.minFOV = 50; c.maxFOV = 70; c.FOV = 60; });

            // A single profile carries six effects; heroPlayer receives the Volume that holds it.
            var profile = new VolumeProfile { name = "game profile" };
            profile.Add<FilmGrain>(); profile.Add<ChromaticAberration>(); profile.Add<Vignette>();
            profile.Add<Bloom>(); profile.Add<ColorAdjustments>(); profile.Add<WhiteBalance>();
            Volume volume = Obj("PostProcess").Add<Volume>(v => v.profile = profile);

            GameObject planeBG = Obj("PlaneBackground");
            // The background plane is placed at z = 10.
            planeBG.transform.position = new Vector3(0, 0, 10);
            GameObject introSquare = Obj("IntroSquare");
            // The muzzle light starts at intensity 0. MuzzleFlash gets the light and four palette
            // colours.
            Light muzzle = Obj("MuzzleFlash", player.transform, 0, 1.2f).Add<Light>(l => l.intensity = 0);
            muzzle.gameObject.Add<MuzzleFlash>(m => { m.li = muzzle; m.col1 = Cyan; m.col2 = Orange; m.col3 = Pink; m.col4 = Purple; });

            // The HUD and its screens.
            Transform hud = UI("HUD", null).transform;
            // The tooltip overlay is the first child of the HUD and is handed to CanvasScript in
            // BuildHud.
            MenuOverlay mo = Overlay(hud);
            GameObject mainUI = UI("MainUI", hud);
            GameObject runtimeUI = UI("RuntimeUI", mainUI.transform);
            GameObject briefUI = UI("BriefUI", mainUI.transform);
            Text cheats = Text("CheatIndicator", mainUI.transform);
            GameObject miniMonitor = UI("MiniMonitor", mainUI.transform);
            miniMonitor.Add<Animator>();
            Text mmText = Text("MiniMonitorText", miniMonitor.transform);
            Text slow = Text("SlowIndicator", mainUI.transform, "BULLET TIME");
            // The bullet-time indicator starts hidden under MainUI.
            slow.gameObject.SetActive(false);

            // The HUD screens start inactive; Commands.Named prefers active objects when names
            // repeat.
            GameObject pauseUI = UI("PauseScreen", hud, false);
            GameObject gameoverUI = UI("GameOverScreen", hud, false);
            GameObject upgradeUI = UI("UpgradeScreen", hud, false);
            GameObject modUI = UI("ModScreen", hud, false);
            GameObject map = UI("Minimap", hud, false);
            GameObject loading = UI("LoadingScreen", hud, false);
            // Hands the loading screen, MenuScene's tips and mainUI to
            // MenuScene.BuildLoadingScreen.
            MenuScene.BuildLoadingScreen(loading, MenuScene.Tips, mainUI);

            // heroPlayer receives most references of the scene: UI screens, camera, volume,
            // materials, sounds, prefabs and palette.
            heroPlayer hero = player.Add<heroPlayer>(h =>
            {
                // At most 15 enemies are allowed in the game at once.
                h.maxEnemiesInGame = 15;
                h.playerRB = body;
                h.playercam = cam;
                h.pauseUI = pauseUI; h.mainUI = mainUI; h.gameoverUI = gameoverUI;
                h.playerSprite = player.GetComponent<SpriteRenderer>();
                h.slowindicator = slow.gameObject;
                h.cheatindicator = cheats;
                h.postprocessing = volume;
                h.upgradeUI = upgradeUI; h.modUI = modUI;
                h.wallMaterial = walls;
                h.muzzleFlash = muzzle;
                h.deathExplosion = playerDeath;
                h.shootPointObject = firePoint;
                h.CVC = cvc;
                h.camObject = vcam;
                h.hurtCol = Rgb(255, 0, 0); h.slowCol = Rgb(0, 200, 255);
                h.map = map;
                h.musicMixerGroup = mixer;
                h.openUpgrades = Clip("open upgrades"); h.closeUpgrades = Clip("close upgrades"); h.upgrade = Clip("upgrade");
                h.overheatSound = Clip("overheat"); h.deathSound = Clip("death"); h.missleSound = Clip("missile");
                h.bulletSound = Clip("bullet"); h.damageSound = Clip("damage"); h.powerupSound = Clip("powerup"); h.teleportSound = Clip("teleport");
                h.blue = Cyan; h.orange = Orange; h.pink = Pink; h.purple = Purple; h.ultra = Ultra;
                h.planeBG = planeBG;
                h.introSquare = introSquare;
                // The four menu sounds, in order: pause, resume, restart, quit.
                h.menuSounds = new[] { Clip("pause"), Clip("resume"), Clip("restart"), Clip("quit") };
                h.loadingscreen = loading;
                h.firePoint = firePoint.transform;
                h.bulletPrefab = bullet;
                h.missilePrefab = missile;
                h.deathcolor = Color.grey;
                // The game-over buzz is the one 4-second clip here.
                h.gameoverBuzz = Clip("game over buzz", 4);
                h.MMtxt = mmText;
                h.MM_object = miniMonitor;
                h.orbinitial = Color.white; h.orbwrong = Color.red;
                h.GameOverStatements = new[] { "You flew like a brick.", "The grid will not remember you.", "Gravity was not the problem." };
            });
            // After heroPlayer, whose Start sets extremeMode before setGround reads it.
            player.Add<GridModifier>(g =>
            {
                // The menu ground gets a material of its own, while ground, stars and walls are
                // shared with the Ground renderer and heroPlayer's wallMaterial.
                g.menuGround = new Material("menu ground"); g.ground = ground; g.stars = stars; g.walls = walls;
                // Three colour pairs, plus a separate red pair in hellcolors.
                g.colorCollection = new[]
                {
                    new ColorPair { col1 = Pink, col2 = Cyan },
                    new ColorPair { col1 = Purple, col2 = Orange },
                    new ColorPair { col1 = Rgb(0, 120, 255), col2 = Rgb(0, 255, 120) },
                };
                g.hellcolors = new ColorPair { col1 = Rgb(255, 0, 0), col2 = Rgb(40, 0, 0) };
            });
            // BuildHud adds CanvasScript and RuntimeUIScript to the HUD root.
            CanvasScript canvas = BuildHud(hud, mo, runtimeUI, briefUI, cheats);
            // Must follow BuildHud: it reads the HUD's RuntimeUIScript through GetComponent and
            // fills the pause fields of the canvas.
            BuildPause(pauseUI, hero, canvas, hud.GetComponent<RuntimeUIScript>());
            BuildGameOver(gameoverUI, hero);
            // Fills heroPlayer's shop texts and bars on the upgrade and mod screens.
            BuildShops(upgradeUI, modUI, hero);

            // The arena: device spawners, a device generator, the enemy spawner and the minimap.
            foreach (Vector2 p in DeviceSpawners) Obj("DeviceSpawner", null, p.x, p.y, "deviceSpawner");
            // By index into the devices array this lists beacon, dispenser, turret, teleporter,
            // teleporter again, upgrade station, mod station and saw.
            Obj("LevelSettings").Add<LevelSpecificSettings>(l => l.allDevices = new[] { devices[0], devices[1], devices[2], devices[3], devices[3], devices[4], devices[5], devices[6] });
            GameObject generator = Obj("DeviceGenerator", null, GeneratorPosition.x, GeneratorPosition.y);
            generator.Add<SpriteRenderer>();
            // The generator starts activated. Its list is beacon, dispenser, turret, teleporter,
            // upgrade station, mod station, beacon again and saw.
            generator.Add<generateDevice>(g => { g.activated = true; g.devices = new[] { devices[0], devices[1], devices[2], devices[3], devices[4], devices[5], devices[0], devices[6] }; });
            GameObject spawner = Obj("Spawner", null, SpawnerPosition.x, SpawnerPosition.y);
            // The spawner starts activated with the six enemy prefabs and an interval of 3, and a
            // child object serves as its texture.
            spawner.Add<SpawnerScript>(s => { s.enemies = enemies; s.interval = 3; s.isActivated = true; s.minuteUnit = 3000; s.texture = Obj("SpawnerTexture", spawner.transform); });

            GameObject mapBG = UI("MapBG", map.transform);
            GameObject playerMark = Image("PlayerMark", mapBG.transform, Cyan).gameObject;
            GameObject disabledText = Text("MapDisabledText", map.transform, "MAP").gameObject;
            // The "MAP" text starts hidden.
            disabledText.SetActive(false);
            // MapMaker receives the device prefabs and markers in matching order, at a map scale
            // of 100.
            Obj("MapMaker").Add<MapMaker>(m => { m.MapBG = mapBG; m.prefabs = devices; m.allMARKS = markers; m.playerMark = playerMark; m.disabledText = disabledText; m.mapscale = 100; });

            // Seeded last, so random draws made after Build start from the same state in every
            // game.
            Random.InitState(LayoutSeed);
        }

        /// <summary>
        /// Every pair among the nine listed layers, the default layer included, is first made to
        /// collide, which clears earlier settings. Specific pairs are then turned off.
        /// </summary>
        static void SetLayerCollisions()
        {
            int[] all = { 0, PlayerLayer, PlayerShots, EnemyLayer, Pickups, EnemyShots, Devices, ShieldLayer, TurretShots };
            foreach (int a in all) foreach (int b in all) Physics2D.IgnoreLayerCollision(a, b, false);
            // Player shots pass through the player, each other, enemy shots and the shield, so
            // among these layers they still hit enemies, devices and the default layer.
            Physics2D.IgnoreLayerCollision(PlayerShots, PlayerLayer);
            Physics2D.IgnoreLayerCollision(PlayerShots, PlayerShots);
            Physics2D.IgnoreLayerCollision(PlayerShots, EnemyShots);
            Physics2D.IgnoreLayerCollision(PlayerShots, ShieldLayer);
            // Pickups ignore every listed layer except the player's, themselves included.
            foreach (int other in all.Where(l => l != PlayerLayer)) Physics2D.IgnoreLayerCollision(Pickups, other);
            // Enemies pass through one another, and enemy shots pass through enemies and one
            // another.
            Physics2D.IgnoreLayerCollision(EnemyLayer, EnemyLayer);
            Physics2D.IgnoreLayerCollision(EnemyShots, EnemyLayer);
            Physics2D.IgnoreLayerCollision(EnemyShots, EnemyShots);
            // The shield ignores the player and enemies but still meets enemy shots and the other
            // remaining layers.
            Physics2D.IgnoreLayerCollision(ShieldLayer, PlayerLayer);
            Physics2D.IgnoreLayerCollision(ShieldLayer, EnemyLayer);
            // Turret shots collide only with enemies, not even with each other.
            foreach (int other in all.Where(l => l != EnemyLayer)) Physics2D.IgnoreLayerCollision(TurretShots, other);
        }

        /// <summary>
        /// A physical object with a sprite, a rigidbody and a circle collider; it is solid unless
        /// trigger is set, and drag defaults to 0.
        /// </summary>
        static GameObject Body(string name, string tag, int layer, float radius, float mass = 1, bool trigger = false, float drag = 0)
        {
            GameObject g = Obj(name, null, 0, 0, tag, layer);
            g.Add<SpriteRenderer>();
            g.Add<Rigidbody2D>(r => { r.mass = mass; r.drag = drag; });
            g.Add<CircleCollider2D>(c => { c.radius = radius; c.isTrigger = trigger; });
            return g;
        }

        static GameObject Explosion(string name, float time, System.Action<EnemyExplosion> set = null)
        {
            // The explosion prefab's particle system is passed to EnemyExplosion together with its
            // lifetime. The optional set callback runs after those fields, so it can add to them
            // or override them.
            GameObject g = Prefab(Obj(name));
            ParticleSystem ps = g.Add<ParticleSystem>();
            g.Add<EnemyExplosion>(e => { e.PS = ps; e.timetodie = time; set?.Invoke(e); });
            return g;
        }

        static GameObject MissileExplosion()
        {
            // The hierarchy is MissileExplosion, then Circle, then CircleParticles. The circle's
            // SpriteRenderer is added inside the MissileExplosionCircle callback, so it arrives
            // after that component.
            GameObject g = Prefab(Obj("MissileExplosion"));
            GameObject circle = Obj("Circle", g.transform);
            GameObject particle = Obj("CircleParticles", circle.transform);
            particle.Add<ParticleSystem>();
            g.Add<MissileExplosion>(m => { m.circle = circle; m.timeTaken = 0.5f; });
            circle.Add<MissileExplosionCircle>(c => { c.sr = circle.Add<SpriteRenderer>(); c.final = Color.white; c.particle = particle; });
            return g;
        }

        static GameObject[] Enemies()
        {
            // One explosion prefab, marked enemyBullet, is shared by both enemy projectile kinds.
            GameObject enemyBulletExplosion = Explosion("EnemyBulletExplosion", 0.5f, e => e.enemyBullet = true);
            // Enemy projectiles are triggers on the EnemyShots layer: aimed bullets fly at speed
            // 15, spread bullets at 12.
            GameObject aimed = Prefab(Body("EnemyBullet", "enemybullet", EnemyShots, 0.3f, trigger: true));
            aimed.Add<shooterbulletscrpt>(b => { b.lifetime = 3; b.rb = aimed.GetComponent<Rigidbody2D>(); b.speed = 15; b.explosion = enemyBulletExplosion; });
            GameObject spread = Prefab(Body("SpreadBullet", "enemybullet", EnemyShots, 0.3f, trigger: true));
            spread.Add<spreadbulletscript>(b => { b.lifetime = 3; b.rb = spread.GetComponent<Rigidbody2D>(); b.speed = 12; b.explosion = enemyBulletExplosion; });
            // The bomb has no collider, only a rigidbody added in its callback. It releases eight
            // spread bullets as debris and shows a meter image child.
            GameObject bomb = Prefab(Obj("Bomb", null, 0, 0, null, EnemyShots));
            Image meter = Image("BombMeter", bomb.transform);
            bomb.Add<bombscript>(b => { b.lifetime = 2; b.spreadValue = 8; b.debris = spread; b.rb = bomb.Add<Rigidbody2D>(); b.timeMeter = meter; });

            // Orbs lie on the Pickups layer and so collide only with the player.
            GameObject orb = Prefab(Body("Orb", "orb", Pickups, 0.3f));
            orb.Add<orbscript>(o => { o.rb = orb.GetComponent<Rigidbody2D>(); o.movetime = 1; o.orbsound = Clip("orb"); });
            // A trigger circle of radius 4 on ShieldLayer whose lifetime starts equal to its
            // initial lifetime, 10.
            GameObject shield = Prefab(Obj("Shield", null, 0, 0, "shield", ShieldLayer));
            shield.Add<CircleCollider2D>(c => { c.radius = 4; c.isTrigger = true; });
            Image shieldBar = Image("ShieldTime", shield.transform);
            shield.Add<shield_script>(s => { s.initialLifetime = 10; s.lifetime = 10; s.timebar = shieldBar; s.shield = new Material("shield"); });
            GameObject heart = PowerUp("HeartPowerup", "p_health", Rgb(255, 60, 90));
            heart.Add<P_heartscript>(p => p.value = 3);
            GameObject speed = PowerUp("SpeedPowerup", "p_speed", Rgb(0, 255, 120));
            speed.Add<P_speedscript>();
            GameObject multi = PowerUp("MultiplierPowerup", "p_multiplier", Orange);
            // The same multiplier text is given to both PowerUpScript and P_2xmultiscript.
            Text multiText = Text("MultiplierText", multi.transform);
            multi.GetComponent<PowerUpScript>().multiplierText = multiText;
            multi.Add<P_2xmultiscript>(p => { p.valueText = multiText; p.orange = Orange; p.red = Rgb(255, 0, 0); });
            // The object is named DamageBoostPowerup but is tagged p_antioverheat and carries
            // P_antioverscript with a time of 5.
            GameObject antiOver = PowerUp("DamageBoostPowerup", "p_antioverheat", Purple);
            antiOver.Add<P_antioverscript>(p => p.time = 5);
            GameObject shieldUp = PowerUp("ShieldPowerup", "p_shield", Cyan);
            // The shield power-up refers to the shield prefab created above.
            shieldUp.Add<P_shieldpowerup>(p => p.shield = shield);

            GameObject deathExplosion = Explosion("EnemyDeathExplosion", 1f);
            GameObject deathFlash = Prefab(Obj("EnemyDeathFlash"));
            deathFlash.Add<Light>();
            // The death flash brightens to 35 and fades to 0 over 0.3 seconds.
            deathFlash.Add<lightFlashScript>(l => { l.maxBrightness = 35; l.minBrightness = 0; l.timeTaken = 0.3f; });

            GameObject Enemy(string name, int health, Color color)
            {
                // Every enemy is a solid body of radius 1 with drag 2, tagged "enemy" on
                // EnemyLayer.
                GameObject e = Prefab(Body(name, "enemy", EnemyLayer, 1f, drag: 2));
                e.GetComponent<SpriteRenderer>().color = color;
                GameObject light = Obj("EnemyLight", e.transform);
                light.Add<Light>();
                // Each enemy gets a light child of its own that takes its colour from the parent
                // and stays after flashing.
                light.Add<lightFlashScript>(l => { l.maxBrightness = 5; l.minBrightness = 0; l.timeTaken = 0.2f; l.destroyOnceDone = false; l.getColorFromParent = true; });
                e.Add<BasicEnemyLogic>(b =>
                {
                    // All enemies share the orb, the death effects, the sounds and the five
                    // power-ups, with a ChanceSize of 20.
                    b.health = health; b.orb = orb; b.lifeTime = 1; b.deathExplosion = deathExplosion; b.deathFlash = deathFlash;
                    b.deathSounds = new[] { Clip("enemy death") }; b.hitSounds = new[] { Clip("enemy hit") };
                    b.healthPowerup = heart; b.speedPowerup = speed; b.overheatPowerup = antiOver; b.shieldPowerup = shieldUp; b.multiplyPowerup = multi;
                    b.ChanceSize = 20;
                });
                return e;
            }

            // Health rises from 10 for the drone to 30 for the bomber.
            GameObject drone = Enemy("Drone", 10, Rgb(255, 80, 80));
            GameObject shooter = Enemy("Shooter", 15, Rgb(255, 140, 0));
            shooter.Add<Shooter1_script>(s => { s.enemyBullet = aimed; s.spreadbullet = spread; s.enemySight = 20; s.firepower = 2; s.spreadAngle = 60; s.shootSound = Clip("shoot"); });
            GameObject fan = Enemy("FanShooter", 20, Rgb(255, 220, 0));
            // Same as the Shooter but with firepower 2.5 and spreadLevel 2.
            fan.Add<Shooter1_script>(s => { s.enemyBullet = aimed; s.spreadbullet = spread; s.enemySight = 20; s.firepower = 2.5f; s.spreadLevel = 2; s.spreadAngle = 60; s.shootSound = Clip("shoot"); });
            GameObject ring = Enemy("RingSpreader", 25, Rgb(160, 80, 255));
            ring.Add<Spread1Script>(s => { s.enemyBullet = spread; s.sightDistance = 20; s.fireRate = 3; s.rotationSpeed = 30; s.spreadValue = 8; s.shootSound = Clip("ring"); });
            GameObject sprayer = Enemy("Sprayer", 20, Rgb(0, 160, 255));
            sprayer.Add<SpreadShooterScript>(s => { s.enemyBullet = spread; s.firepower = 1.5f; });
            GameObject bomber = Enemy("Bomber", 30, Rgb(190, 190, 190));
            bomber.Add<FollowerNewScript>(f => { f.isBomber = true; f.interval = 3; f.bomb = bomb; });
            // This order is the spawner's enemies array.
            return new[] { drone, shooter, fan, ring, sprayer, bomber };
        }

        static GameObject PowerUp(string name, string tag, Color color)
        {
            // Power-ups are Pickups-layer bodies of radius 0.5 with drag 1, and they live 7
            // seconds.
            GameObject p = Prefab(Body(name, tag, Pickups, 0.5f, drag: 1));
            SpriteRenderer sprite = p.GetComponent<SpriteRenderer>();
            sprite.color = color;
            Image("LifetimeRing", p.transform);
            // PowerUpScript receives the power-up's colour as initialCol and Color.clear as trans.
            p.Add<PowerUpScript>(u => { u.lifetime = 7; u.movetime = 1; u.sprite = sprite; u.initialCol = color; u.trans = Color.clear; u.rb = p.GetComponent<Rigidbody2D>(); });
            return p;
        }

        /// <summary>Beacon, dispenser, turret, teleporter, upgrade station, mod station and saw, with their minimap markers.</summary>
        static GameObject[] DevicePrefabs(out GameObject[] markers)
        {
            // Help text children are named after the device with "Help" appended.
            Text Help(GameObject d, string text) => Text(d.name + "Help", d.transform, text);
            GameObject Device(string name, string tag, float radius, bool trigger = false, bool obstacle = false)
            {
                // Devices sit on the Devices layer with a collider but no rigidbody; obstacle adds
                // makeDeviceAnObstacle.
                GameObject d = Prefab(Obj(name, null, 0, 0, tag, Devices));
                d.Add<CircleCollider2D>(c => { c.radius = radius; c.isTrigger = trigger; });
                if (obstacle) d.Add<makeDeviceAnObstacle>();
                return d;
            }
            // One charge clip is shared by the beacon, dispenser, turret and teleporter.
            AudioClip charge = Clip("charge");

            GameObject beacon = Device("Beacon", "beacon", 1.5f, obstacle: true);
            GameObject beaconSprite = Obj("BeaconSprite", beacon.transform);
            beaconSprite.Add<SpriteRenderer>();
            beacon.Add<beaconScript>(b =>
            {
                // layertoKill selects only the enemy layer, 1 << 10. The beacon holds 100 energy.
                b.layertoKill = 1 << EnemyLayer; b.energyBar = Image("EnergyBar", beacon.transform); b.totalEnergy = 100;
                b.shockwave = Image("Shockwave", beacon.transform); b.helptext = Help(beacon, "Shoot the beacon to charge it.");
                b.chargeSound = charge; b.detonateSound = Clip("detonate"); b.label = Text("BeaconLabel", beacon.transform, "BEACON"); b.textures = new[] { beaconSprite };
            });

            GameObject dispenser = Device("HealthDispenser", "dispenser", 1.5f, obstacle: true);
            dispenser.Add<healthDispenserScript>(h =>
            {
                // The dispenser has a radius of 6, a maximum charge of 100 and a heal rate of 0.1.
                h.energybar = Image("EnergyBar", dispenser.transform); h.radius = 6; h.maxChargeValue = 100; h.healRate = 0.1f;
                h.helptext = Help(dispenser, "Shoot the dispenser to charge it; stand near it to heal."); h.chargeSound = charge; h.healSound = Clip("heal");
            });

            GameObject turret = Device("Turret", "turret", 1.5f, obstacle: true);
            GameObject head = Obj("TurretHead", turret.transform);
            // The head looks away from its target; the shoot point behind it is turned round to fire at it.
            GameObject shootPoint = Obj("ShootPoint", head.transform, 0, -1.5f);
            // Turning the shoot point by 180 degrees makes its facing the opposite of the head's.
            shootPoint.transform.localRotation = Quaternion.Euler(0, 0, 180);
            // Turret bullets fly at speed 40 on TurretShots, a layer that collides only with
            // enemies.
            GameObject turretBullet = Prefab(Body("TurretBullet", "turretbullet", TurretShots, 0.3f));
            turretBullet.GetComponent<SpriteRenderer>().color = Cyan;
            turretBullet.Add<turretbulletscript>(t => { t.lifetime = 3; t.rb = turretBullet.GetComponent<Rigidbody2D>(); t.speed = 40; t.bulletExplosion = Explosion("TurretBulletExplosion", 0.5f, e => e.enemyBullet = true); });
            turret.Add<TurretScript>(t =>
            {
                // The turret targets enemies within a radius of 55, with a fire rate of 0.5.
                t.radius = 55; t.target = 1 << EnemyLayer; t.turretHead = head; t.shootPoint = shootPoint; t.chargebar = Image("ChargeBar", turret.transform);
                t.turretBullet = turretBullet; t.fireRate = 0.5f; t.shootSound = Clip("turret shot"); t.chargeSound = charge; t.helpText = Help(turret, "Shoot the turret to charge it.");
            });

            // The teleporter is a trigger circle of radius 2 whose charge reaches its maximum at
            // 50.
            GameObject teleporter = Device("Teleporter", "teleporter", 2f, trigger: true);
            GameObject icon = Obj("ColorCode", teleporter.transform);
            GameObject texture = Obj("Texture", teleporter.transform);
            texture.Add<SpriteRenderer>();
            teleporter.Add<teleporterScript>(t =>
            {
                t.press = Text("TeleporterPress", teleporter.transform, "Press SPACE to teleport"); t.chargeMeter = Image("ChargeMeter", teleporter.transform);
                t.chargeMaxValue = 50; t.colorCode = Cyan; t.colorCodeIcon = icon.Add<SpriteRenderer>(); t.helptext = Help(teleporter, "Shoot the teleporter to charge it.");
                t.chargeSound = charge; t.label = Text("TeleporterLabel", teleporter.transform, "TELEPORTER"); t.texture = texture;
            });

            GameObject Station(string name, string tag, bool mods, string help)
            {
                // Stations are trigger circles of radius 2.5, and weaponMods chooses the mod
                // station over the upgrade station.
                GameObject s = Device(name, tag, 2.5f, trigger: true);
                s.Add<upgradeStationscript>(u => { u.press = Text(name + "Press", s.transform, "Press SPACE to open"); u.weaponMods = mods; u.helptext = Help(s, help); });
                return s;
            }
            GameObject upgrades = Station("UpgradeStation", "upgradestation", false, "Stand here and press SPACE to upgrade.");
            GameObject mods = Station("ModStation", "modstation", true, "Stand here and press SPACE to mod your weapon.");

            // The saw is a solid circle of radius 2 and is not marked as an obstacle.
            GameObject saw = Device("Saw", "saw", 2f);
            saw.Add<SawScript>(s => { s.rotationMultiplier = 180; s.sprite = saw.Add<SpriteRenderer>(); });

            // This order fixes the indices used for allDevices and the generator in Build, and the
            // order of the markers.
            GameObject[] devices = { beacon, dispenser, turret, teleporter, upgrades, mods, saw };
            // Each marker is a parentless UI image, made into a prefab and named after its device
            // with "Mark" appended.
            markers = devices.Select(d => Prefab(Image(d.name + "Mark", null).gameObject)).ToArray();
            return devices;
        }

        static MenuOverlay Overlay(Transform hud)
        {
            GameObject overlay = UI("Overlay", hud);
            Image tooltip = Image("Tooltip", overlay.transform, Color.clear);
            TextMeshProUGUI tooltipText = Tmp("TooltipText", tooltip.transform);
            // The tooltip image starts transparent; MenuOverlay gets it, its text and a dark,
            // mostly opaque tooltip colour.
            return overlay.Add<MenuOverlay>(o => { o.text = tooltip; o.mousetext = tooltipText; o.tooltipColor = Rgb(20, 20, 20, 230); o.cornerTextDoesNotExist = true; });
        }

        static CanvasScript BuildHud(Transform hud, MenuOverlay mo, GameObject runtimeUI, GameObject briefUI, Text cheats)
        {
            Transform r = runtimeUI.transform;
            // Bars start empty (fill amount 0), and icons start with their image disabled.
            Image Bar(string name) { Image i = Image(name, r); i.fillAmount = 0; return i; }
            Image Icon(string name) { Image i = Image(name, r); i.enabled = false; return i; }
            var canvas = hud.gameObject.Add<CanvasScript>(c =>
            {
                c.scoreText = Text("Score", r); c.timeText = Text("Time", r); c.hiscoreText = Text("HiScore", r); c.besttimeText = Text("BestTime", r);
                c.scoretobeat = Text("ScoreToBeat", r); c.timetobeat = Text("TimeToBeat", r);
                c.health = Bar("HealthBar"); c.overheatmeter = Bar("HeatBar"); c.cooldownmeter = Bar("CooldownBar"); c.speedmeter = Bar("SpeedBar");
                c.multipliermeter = Bar("MultiplierBar"); c.antioverheatmeter = Bar("DamageBoostBar");
                c.multiplier2 = Icon("Multiplier2x"); c.multiplier3 = Icon("Multiplier3x"); c.speed = Icon("SpeedIcon"); c.antioverheat = Icon("DamageBoostIcon");
                c.orbcounter = Text("OrbCounter", r);
                c.cheatindicator = cheats;
                c.runtimeUI = runtimeUI; c.briefUI = briefUI;
                // The brief screen shows three texts: "ENDLESS", "PLANE" and the survival
                // objective.
                c.worldText = Tmp("WorldText", briefUI.transform, "ENDLESS");
                c.levelText = Tmp("LevelText", briefUI.transform, "PLANE");
                c.briefText = Tmp("BriefText", briefUI.transform, "SURVIVE AS LONG AS YOU CAN");
                c.MO = mo;
            });
            // Must come after CanvasScript exists, since it reads the canvas's fields. Nine HUD
            // elements are toggled, each with white as its default colour.
            hud.gameObject.Add<RuntimeUIScript>(u => u.thingsToToggle = new[] { canvas.scoreText.gameObject, canvas.timeText.gameObject, canvas.hiscoreText.gameObject,
                canvas.besttimeText.gameObject, canvas.scoretobeat.gameObject, canvas.timetobeat.gameObject, canvas.health.gameObject, canvas.overheatmeter.gameObject,
                canvas.orbcounter.gameObject }.Select(o => new objectToToggle { obj = o, defaultCol = Color.white }).ToArray());
            return canvas;
        }

        static void BuildPause(GameObject pauseUI, heroPlayer hero, CanvasScript canvas, RuntimeUIScript runtimeUI)
        {
            Transform p = pauseUI.transform;
            GameObject stats = UI("PauseStats", p);
            // Fills the pause-screen fields of CanvasScript, which was created in BuildHud.
            canvas.pause_score = Text("PauseScore", stats.transform); canvas.pause_time = Text("PauseTime", stats.transform);
            canvas.pause_stb = Text("PauseScoreToBeat", stats.transform); canvas.pause_ttb = Text("PauseTimeToBeat", stats.transform);
            canvas.pauseObjective = Text("PauseObjective", stats.transform);
            Button("ResumeButton", p, "RESUME"); Button("RestartButton", p, "RESTART"); Button("QuitButton", p, "QUIT TO MENU");
            GameObject guide = Button("GuideButton", p, "GUIDE").gameObject;
            // The settings panel starts hidden; PauseToggle receives it together with the stats
            // and the guide button.
            GameObject settings = UI("Settings", p, false);
            pauseUI.Add<PauseToggle>(t => { t.settings = settings; t.stats = stats; t.guidebutton = guide; t.toggleSound = Clip("toggle"); });

            // Each slider notifies loadValuePlayerPrefs first, to update the value text, and then
            // the apply callback, in that order.
            void SliderSetting(string name, string key, float defaultValue, UnityEngine.Events.UnityAction<float> apply)
            {
                GameObject g = UI(name, settings.transform);
                Slider slider = g.Add<Slider>();
                TextMeshProUGUI value = Tmp(name + "Value", g.transform);
                loadValuePlayerPrefs load = g.Add<loadValuePlayerPrefs>(l => { l.key = key; l.defaultValue = defaultValue; l.value = value; });
                slider.onValueChanged.AddListener(load.setValueText);
                slider.onValueChanged.AddListener(apply);
            }
            // Defaults: music 0.5, sound effects 1, camera pan 0.3.
            SliderSetting("MusicVolume", "musicvolume", 0.5f, hero.changeMusicVolume);
            SliderSetting("SFXVolume", "sfxvolume", 1f, hero.changeSFXVolume);
            SliderSetting("CameraPan", "camerapanvalue", 0.3f, hero.changeCameraPan);

            void ToggleSetting(string name, string key, int defaultValue, UnityEngine.Events.UnityAction<bool> apply)
            {
                GameObject g = UI(name, settings.transform);
                // The apply listener is attached before toggleFromPlayerPrefs is added to the
                // object.
                g.Add<Toggle>().onValueChanged.AddListener(apply);
                g.Add<toggleFromPlayerPrefs>(t => { t.key = key; t.defaultValue = defaultValue; });
            }
            // Defaults are ints: full screen on, device help on, HUD shown.
            ToggleSetting("FullScreen", "fullscreen", 1, hero.toggleFullScreen);
            ToggleSetting("ShowDeviceHelp", "showdevicehelp", 1, hero.toggleHelpTextForDevices);
            ToggleSetting("HideHUD", "hidehud", 0, runtimeUI.hideHUD);
        }

        static void BuildGameOver(GameObject gameoverUI, heroPlayer hero)
        {
            Transform g = gameoverUI.transform;
            GameObject endless = UI("EndlessGameOver", g);
            GameObject level = UI("LevelGameOver", g);
            // heroPlayer gets both panels, while the statement text sits directly under the
            // game-over screen rather than in either panel.
            hero.endlessGOUI = endless;
            hero.levelGOUI = level;
            hero.gameovertext = Text("GameOverStatement", g);
            gameoverUI.Add<GameOverScript>(s =>
            {
                // Title, score and time are placed only in the endless panel.
                s.gameoverTitle = Text("GameOverTitle", endless.transform, "GAME OVER");
                s.gameoverscore = Text("GameOverScore", endless.transform);
                s.gameovertime = Text("GameOverTime", endless.transform);
            });
        }

        static void BuildShops(GameObject upgradeUI, GameObject modUI, heroPlayer h)
        {
            Transform u = upgradeUI.transform, m = modUI.transform;
            // The upgrade screen shows a price and a level text for each of heat, health, weapon
            // and slow mode.
            h.heatPrice = Text("HeatPrice", u); h.healthPrice = Text("HealthPrice", u); h.weaponPrice = Text("WeaponPrice", u); h.slowmodePrice = Text("SlowModePrice", u);
            h.heatPhase = Text("HeatLevel", u); h.healthPhase = Text("HealthLevel", u); h.weaponPhase = Text("WeaponLevel", u); h.slowmodePhase = Text("SlowModeLevel", u);
            h.orbCount = Text("OrbCount", u);
            h.upgradeInfoText = Text("UpgradeInfo", u, "Press SPACE again to quit upgrade screen.");
            h.SpreadPriceT = Text("SpreadPrice", m); h.FireRatePriceT = Text("FireRatePrice", m);
            h.MissileRadiusPriceT = Text("BlastRadiusPrice", m); h.MissileSpeedPriceT = Text("MissileSpeedPrice", m);
            h.orbcount2 = Text("ModOrbCount", m);
            h.modInfoText = Text("ModInfo", m, "Press SPACE to again to quit modding screen.");
            GameObject Segmented(string name)
            {
                Image i = Image(name, m);
                // Each segmented bar gets four sprites named after the bar followed by 1 to 4.
                i.gameObject.Add<segmentedBar>(s => s.images = Enumerable.Range(1, 4).Select(k => Sprite(name + " " + k)).ToArray());
                return i.gameObject;
            }
            h.segmentedSV = Segmented("SpreadBar"); h.segmentedFRL = Segmented("FireRateBar");
            h.segmentedMR = Segmented("BlastRadiusBar"); h.segmentedMS = Segmented("MissileSpeedBar");
        }
    }
}
