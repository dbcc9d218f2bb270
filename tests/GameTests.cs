/*
 * Plays scene 1 through scripted input and time, then checks the game's state, HUD text and saved
 * PlayerPrefs against fixed numbers. Every test begins with Start, which loads the scene through
 * Play.Load with an optional callback that the tests use to save preferences, sets the enemy cap,
 * stops the spawner, empties the turret and then waits. Input and time go through Run as text
 * commands such as wait, mouse, hold, release, key, stick, call and set, which run in order, so
 * each assert sees the state left by all earlier commands. Many values are read and written
 * directly as static fields of heroPlayer, and G13 puts back two statics it changes.
 */
using System.Linq;
using Cinemachine;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>Scene 1, the endless game: jobs G1 to G17.</summary>
    public class GameTests
    {
        static heroPlayer Hero => Get<heroPlayer>();
        static GameObject Player => Find("Player");
        static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

        /// <summary>The game, past the first six seconds unless told otherwise, with the turret uncharged
        /// and the spawner stopped unless told otherwise.</summary>
        static void Start(float seconds = 6.5f, System.Action saved = null, bool spawning = false, int maxEnemies = 15)
        {
            Load(1, saved, () => Hero.maxEnemiesInGame = maxEnemies);
            // With the spawner off, tag counts and positions depend only on the enemies a test
            // spawns itself; G6 and the two-minute test turn it on.
            Get<SpawnerScript>().isActivated = spawning;
            // With no charge the turret cannot fire at the enemies a test spawns; G8 gives it a
            // charge of 10 to test firing.
            Device("Turret").GetComponent<TurretScript>().charge = 0;
            Run($"wait {seconds}");
        }

        /// <summary>
        /// Picks the prefab by name from the spawner's list and clones it, and First throws when no
        /// prefab has that name. The clone's name gains "(Clone)", which G6 matches.
        /// </summary>
        static GameObject Spawn(string enemy, float x, float y) =>
            Object.Instantiate(Get<SpawnerScript>().enemies.First(e => e.name == enemy), new Vector3(x, y, 0), Quaternion.identity);

        /// <summary>Points the mouse from the screen centre toward a world point.</summary>
        static void AimAt(float x, float y)
        {
            // The mouse goes 400 pixels from the centre of the 1920 by 1080 screen toward the
            // target. Example: with the ship at (0, 0) and the target at (20, -15), the direction
            // is (0.8, -0.6), so the command is mouse 1280 300.
            Vector2 d = (new Vector2(x, y) - (Vector2)Player.transform.position).normalized * 400;
            Run($"mouse {960 + d.x} {540 + d.y}");
        }

        /// <summary>
        /// Devices are found by their clone name, so this returns the first such instance, and
        /// First throws when there is none.
        /// </summary>
        static GameObject Device(string name) => Engine.SceneObjects().First(g => g.name == name + "(Clone)");

        [Fact]
        public void G1_ShipMovesFacesTheAimAndTheCameraLeads()
        {
            Start(1);
            // Pointing at the right edge at mid-height aims along +x. One second of W should move
            // the ship about 20 up, and the ship should face 270 degrees about z, within 1.
            Run("mouse 1920 540", "hold W", "wait 1", "release W");
            Assert.Equal(20f, Player.transform.position.y, 1.0);
            Assert.Equal(270f, Player.transform.eulerAngles.z, 1.0);
            // The framing is expected to move from its 0.5 centre to 0.35, leaving more screen
            // ahead of an aim to the right.
            Assert.Equal(0.35f, Find("CM vcam").GetComponent<CinemachineFramingTransposer>().m_ScreenX, 2);

            // With the speed timer running, one second of D should cover about 40 in x, twice the
            // 20 seen above, within 1.5.
            heroPlayer.P_speedtimer = 10;
            Run("hold D", "wait 1", "release D");
            Assert.Equal(40f, Player.transform.position.x, 1.5);

            // Stick input switches to gamepad controls and aims straight down at 180 degrees, and
            // a mouse click switches back.
            Run("stick 0 -1", "wait 0.1");
            Assert.True(Hero.gamepadControls);
            Assert.Equal(180f, Player.transform.eulerAngles.z, 1.0);
            Run("stick 0 0", "key Mouse0");
            Assert.False(Hero.gamepadControls);
        }

        [Fact]
        public void G2_FireHeatsTheGunsUntilOverheat()
        {
            Start(1);
            // One bullet adds between 5 and 11 heat, and half a second of cooling brings it to
            // zero or below. A missile adds 50 to 60.
            Run("key Mouse0");
            Assert.Equal(1, Count("bullet"));
            Assert.InRange(heroPlayer.overheatValue, 5, 11);
            Run("wait 0.5");
            Assert.True(heroPlayer.overheatValue <= 0);
            Run("key Mouse1");
            Assert.Equal(1, Count("missile"));
            Assert.InRange(heroPlayer.overheatValue, 50, 60);

            // Three more missiles with no wait between them take the heat past the 200 limit that
            // G9 reads from HeatLevel. The test expects OVERHEAT and a health of 8.
            Run("key Mouse1", "key Mouse1", "key Mouse1");
            Assert.Equal("OVERHEAT", Hero.MMtxt.text);
            Assert.Equal(8f, heroPlayer.playerHealth);
            // While the guns are overheated, a second of held fire makes no bullet, and five
            // seconds later fire works again.
            Run("wait 1", "hold Mouse0", "wait 1");
            Assert.Equal(0, Count("bullet"));
            Run("wait 5");
            Assert.True(Count("bullet") > 0);
        }

        [Fact]
        public void G3_ShotsDamageAndMissilesBlast()
        {
            Start();
            GameObject target = Spawn("Bomber", 0, 8);
            var enemy = target.GetComponent<BasicEnemyLogic>();
            // Screen y 1000 lies above the centre, so the shot goes straight up at the Bomber. The
            // loop steps single frames of 0.017 s, up to 30 of them, until the first hit, so the
            // white flash is read in the frame of the hit.
            Run("mouse 960 1000", "key Mouse0");
            bool flashed = false;
            for (int i = 0; i < 30 && enemy.health == 30; i++) Run("wait 0.017");
            flashed = target.GetComponent<SpriteRenderer>().color == Color.white;
            Assert.Equal(29, enemy.health);
            Assert.True(flashed);
            Run("wait 0.2");
            Assert.NotEqual(Color.white, target.GetComponent<SpriteRenderer>().color);

            // High energy should raise a bullet's damage from 1 to 10, taking the Bomber from 29
            // to 19.
            heroPlayer.P_highenergy = 5;
            Run("key Mouse0", "wait 0.3");
            Assert.Equal(19, enemy.health);

            heroPlayer.P_highenergy = 0;
            var near = Spawn("Bomber", 5, 8).GetComponent<BasicEnemyLogic>();
            // The missile should take the target to between 5 and 7, about 12 to 14 damage. Its
            // blast reaches the second Bomber 5 to the right for a smaller loss and pushes it.
            Run("key Mouse1", "wait 0.5");
            Assert.InRange(enemy.health, 5, 7);
            Assert.InRange(near.health, 23, 28);
            Assert.NotEqual(Vector2.zero, near.GetComponent<Rigidbody2D>().velocity);

            // Screen point (677, 823) is 283 left and 283 up of the centre, an aim 45 degrees
            // up-left and away from the enemies. The missile is expected to be alive after 1 s and
            // gone by 3.5 s.
            Run("mouse 677 823", "key Mouse1", "wait 1");
            Assert.Equal(1, Count("missile"));
            Run("wait 2.5");
            Assert.Equal(0, Count("missile"));
        }

        [Fact]
        public void G4_KillsScoreAndDrop()
        {
            Start();
            GameObject drone = Spawn("Drone", 0, 8);
            // With ChanceSize 2, the test expects the kill to leave two orbs and one health
            // pickup.
            drone.GetComponent<BasicEnemyLogic>().ChanceSize = 2;
            heroPlayer.scoreMultiplier = 1;
            heroPlayer.P_highenergy = 5;
            Run("mouse 960 1000", "key Mouse0", "wait 0.3");
            // Assert.False on the Drone relies on Unity's overloaded bool, which is false for a
            // destroyed object. With a multiplier of 1 the kill scores 10 and shows +10.
            Assert.False(drone);
            Assert.Equal(10, heroPlayer.currentscore);
            Assert.Equal("+10", Hero.MMtxt.text);
            Assert.Equal(1, heroPlayer.enemieskilled);
            Assert.Equal(2, Count("orb"));
            Assert.Equal(1, Count("p_health"));
            Assert.NotNull(Find("EnemyDeathExplosion(Clone)"));
            Assert.NotNull(Find("EnemyDeathFlash(Clone)"));
        }

        [Fact]
        public void G5_EnemiesAttack()
        {
            Start();
            Hero.postprocessing.profile.TryGet(out UnityEngine.Rendering.Universal.Vignette vignette);
            bool hurt = false;
            // Spawns an enemy and, every 0.1 s for the given time, records the most enemy bullets
            // alive at once, and counts any vignette above 0 as damage taken. Destroying the enemy
            // and then waiting 3 s lets its shots clear before the next call.
            int Shots(string enemy, float x, float y, float seconds)
            {
                GameObject e = Spawn(enemy, x, y);
                int most = 0;
                for (int i = 0; i < seconds * 10; i++)
                {
                    Run("wait 0.1");
                    most = System.Math.Max(most, Count("enemybullet"));
                    hurt |= vignette.intensity.value > 0;
                }
                Object.Destroy(e);
                Run("wait 3");
                return most;
            }
            // A Shooter 12 above should fire one bullet in 3.9 s, and that bullet hits, leaving
            // health 9 and turning the vignette on. From 25 above it fires none.
            Assert.Equal(1, Shots("Shooter", 0, 12, 3.9f));
            Assert.Equal(9f, heroPlayer.playerHealth);
            Assert.True(hurt);
            Assert.Equal(0, Shots("Shooter", 0, 25, 3.1f));
            // Peak counts by type and distance: FanShooter 3, RingSpreader 8, Sprayer 1 at 15 and
            // none at 25, and Bomber 8 at 25.
            Assert.Equal(3, Shots("FanShooter", 12, 0, 3.6f));
            Assert.Equal(8, Shots("RingSpreader", 15, 0, 3.1f));
            Assert.Equal(1, Shots("Sprayer", -15, 0, 2.6f));
            Assert.Equal(0, Shots("Sprayer", -25, 0, 2.6f));
            Assert.Equal(8, Shots("Bomber", -25, 0, 5.5f));

            // A Drone spawned 1.5 above a ship with 5 health should end the game within 0.1 s and
            // show GameOverScreen.
            heroPlayer.playerHealth = 5;
            Spawn("Drone", 0, 1.5f);
            Run("wait 0.1");
            Assert.True(heroPlayer.gameIsOver);
            Assert.True(Find("GameOverScreen").activeSelf);
        }

        [Fact]
        public void G6_SpawnerAddsEnemiesAfterSixSecondsUpToTheCap()
        {
            // Start(0) adds no wait, so times count from the load: one Drone by 5.5 s, two by 7 s,
            // both still exactly at SpawnerPosition, three by 13 s, and still three at 16 s under
            // the cap of 3.
            Start(0, spawning: true, maxEnemies: 3);
            Run("wait 5.5");
            Assert.Equal(new[] { "Drone(Clone)" }, GameObject.FindGameObjectsWithTag("enemy").Select(e => e.name));
            Run("wait 1.5");
            Assert.Equal(2, Count("enemy"));
            Assert.True(GameObject.FindGameObjectsWithTag("enemy").All(e => (Vector2)e.transform.position == Host.GameScene.SpawnerPosition));
            Run("wait 6");
            Assert.Equal(3, Count("enemy"));
            Run("wait 3");
            Assert.Equal(3, Count("enemy"));
            string[] early = { "Drone(Clone)", "Shooter(Clone)", "FanShooter(Clone)" };
            // This early, only the first three enemy types may appear.
            Assert.All(GameObject.FindGameObjectsWithTag("enemy"), e => Assert.Contains(e.name, early));
        }

        [Fact]
        public void G6_LaterUnitsWidenTheRangeWithinTheList()
        {
            Start(7, spawning: true, maxEnemies: 1000);
            // An interval of 0.05 s spawns many enemies each second while gameTimer steps from
            // 3000 to 24000. The type choice must widen without logging any error and must reach
            // the Bomber.
            Get<SpawnerScript>().interval = 0.05f;
            for (int unit = 1; unit <= 8; unit++) { heroPlayer.gameTimer = 3000 * unit; Run("wait 1"); }
            Assert.Empty(Engine.Errors);
            Assert.Contains(GameObject.FindGameObjectsWithTag("enemy"), e => e.name == "Bomber(Clone)");
        }

        [Fact]
        public void G6_ExtremeModeSpawnsEveryFourSecondsFromTypeFour()
        {
            // With C_XMODE saved, the test expects two enemies at 7.1 s, still two at 9.6 s and
            // four at 17.6 s, which is two more in 8 s. Every enemy after the first must be a
            // Sprayer or a Bomber.
            Start(7.1f, () => PlayerPrefs.SetInt("C_XMODE", 1), spawning: true);
            Assert.Equal(2, Count("enemy"));
            Run("wait 2.5");
            Assert.Equal(2, Count("enemy"));
            Run("wait 8");
            Assert.Equal(4, Count("enemy"));
            Assert.All(GameObject.FindGameObjectsWithTag("enemy").Skip(1), e => Assert.Contains(e.name, new[] { "Sprayer(Clone)", "Bomber(Clone)" }));
        }

        [Fact]
        public void G7_OrbsHomeInAndExpire()
        {
            Start();
            // The orb prefab comes from the first enemy type's orb field. The orb placed 3 away is
            // collected within 1.5 s, while the far one is still there at 9.5 s and gone by 10.5
            // s.
            GameObject orb = Get<SpawnerScript>().enemies[0].GetComponent<BasicEnemyLogic>().orb;
            Object.Instantiate(orb, new Vector3(3, 0, 0), Quaternion.identity);
            GameObject far = Object.Instantiate(orb, new Vector3(-12, 30, 0), Quaternion.identity);
            Run("wait 1.5");
            Assert.Equal(2f, heroPlayer.orbs);
            Assert.Equal(1, Count("orb"));
            Run("wait 8");
            Assert.True(far);
            Run("wait 1");
            Assert.False(far);
        }

        [Fact]
        public void G7_PowerUpsApplyAndExpire()
        {
            Start();
            var enemy = Get<SpawnerScript>().enemies[0].GetComponent<BasicEnemyLogic>();
            GameObject Take(GameObject powerUp)
            {
                // Places the pickup 2.5 above the ship and allows half a second for collection. A
                // collected pickup is destroyed, so the returned object then tests false.
                GameObject p = Object.Instantiate(powerUp, Player.transform.position + new Vector3(0, 2.5f, 0), Quaternion.identity);
                Run("wait 0.5");
                return p;
            }
            // The health pickup should raise health from 5 to 8.
            heroPlayer.playerHealth = 5;
            Assert.False(Take(enemy.healthPowerup));
            Assert.Equal(8f, heroPlayer.playerHealth);
            Assert.Equal("HEALTH+", Hero.MMtxt.text);

            Take(enemy.speedPowerup);
            Assert.Equal("SPEED+", Hero.MMtxt.text);
            // The speed boost is expected to still run at 9.5 s and to be 0 at 10.5 s.
            Run("wait 9");
            Assert.True(heroPlayer.P_speedtimer > 0);
            Run("wait 1");
            Assert.Equal(0f, heroPlayer.P_speedtimer);

            Take(enemy.multiplyPowerup);
            Assert.Equal("SCORE BOOST", Hero.MMtxt.text);
            // The score boost sets the multiplier to 2 or 3, and it returns to 1 within 7 s.
            Assert.InRange(heroPlayer.scoreMultiplier, 2, 3);
            Run("wait 7");
            Assert.Equal(1, heroPlayer.scoreMultiplier);

            // A running overheat timer of 300 should be cleared by the damage boost, which also
            // sets higherPower.
            heroPlayer.overheatTimer = 300;
            Take(enemy.overheatPowerup);
            Assert.Equal("DAMAGE BOOST", Hero.MMtxt.text);
            Assert.True(heroPlayer.higherPower);
            Assert.True(heroPlayer.overheatTimer <= 0);

            Take(enemy.shieldPowerup);
            Assert.Equal("SHIELD", Hero.MMtxt.text);
            Assert.True(heroPlayer.shieldInScene);
            Assert.Equal(1, Count("shield"));
            // A clone of the first enemy type is placed far away at (30, 30) with ChanceSize 5,
            // and gets a frame before death() is called.
            var drop = Object.Instantiate(enemy.gameObject, new Vector3(30, 30, 0), Quaternion.identity).GetComponent<BasicEnemyLogic>();
            drop.ChanceSize = 5;
            Run("wait 0.05");
            // Finds a seed whose first Random.Range(1, 5) draw, which gives 1 to 4, is 4, then
            // seeds with it again so a Range(1, 5) drawn first in death() also gives 4.
            for (int i = 0; i < 50; i++) { Random.InitState(i); if (Random.Range(1, 5) == 4) { Random.InitState(i); break; } }
            drop.death();
            Run("wait 0.1");
            // With a shield already active, no shield pickup should appear, and the shield itself
            // is gone 10 s later.
            Assert.Equal(0, Count("p_shield"));
            Run("wait 10");
            Assert.False(heroPlayer.shieldInScene);
            Assert.Equal(0, Count("shield"));

            // A pickup lying far from the ship should not blink at 4.5 s, should blink at 5.5 s
            // and should be gone by 7.1 s.
            GameObject lying = Object.Instantiate(enemy.healthPowerup, new Vector3(-10, 30, 0), Quaternion.identity);
            Run("wait 4.5");
            Assert.False(lying.GetComponent<PowerUpScript>().isBlinking);
            Run("wait 1");
            Assert.True(lying.GetComponent<PowerUpScript>().isBlinking);
            Run("wait 1.6");
            Assert.False(lying);
        }

        [Fact]
        public void G8_DevicesWorkForThePlayer()
        {
            Start();
            var rootDevices = Engine.SceneObjects().Where(g => g.layer == Host.GameScene.Devices && g.transform.parent == null).ToList();
            // Each device spawner point holds exactly one root object on the Devices layer.
            Assert.All(Host.GameScene.DeviceSpawners, p => Assert.Single(rootDevices, d => (Vector2)d.transform.position == p));

            var beacon = Device("Beacon").GetComponent<beaconScript>();
            // At 99 energy, one bullet aimed at (20, -15) should bring the beacon to 100 or more.
            // Within ten more seconds it should destroy the far Drone, disable itself and change
            // its label.
            beacon.energyCount = 99;
            GameObject far = Spawn("Drone", -10, 30);
            AimAt(20, -15);
            Run("key Mouse0", "wait 1");
            Assert.True(beacon.energyCount >= 100);
            Run("wait 10");
            Assert.False(far);
            Assert.True(beacon.disabled);
            Assert.Equal("USED DETONATOR", beacon.label.text);

            // An enemy bullet from the fourth enemy type's Spread1Script, placed at (20, -10) and
            // turned 180 degrees, should be gone within half a second.
            GameObject shot = Object.Instantiate(Get<SpawnerScript>().enemies[3].GetComponent<Spread1Script>().enemyBullet, new Vector3(20, -10, 0), Quaternion.Euler(0, 0, 180));
            Run("wait 0.5");
            Assert.False(shot);

            var turret = Device("Turret").GetComponent<TurretScript>();
            // With a charge of 10, the turret should spend charge on the Bomber at (20, -20) and
            // damage it within 2 s.
            turret.charge = 10;
            var target = Spawn("Bomber", 20, -20).GetComponent<BasicEnemyLogic>();
            Run("wait 2");
            Assert.True(turret.charge < 10);
            Assert.True(target.health < 30);

            int killed = heroPlayer.enemieskilled;
            // A Drone spawned at (-35, 20) should die within 0.1 s and count as a kill.
            Spawn("Drone", -35, 20);
            Run("wait 0.1");
            Assert.Equal(killed + 1, heroPlayer.enemieskilled);

            var dispenser = Device("HealthDispenser").GetComponent<healthDispenserScript>();
            // After the move down, the dispenser should heal 5 health to between 6 and 7 and use
            // up part of its 60 meter.
            dispenser.healMeter = 60;
            heroPlayer.playerHealth = 5;
            Run("hold S", "wait 1.75", "release S", "wait 2");
            Assert.InRange(heroPlayer.playerHealth, 6f, 7f);
            Assert.True(dispenser.healMeter < 60);
        }

        [Fact]
        public void G8_ChargedTeleportersSendThePlayerAndBecomeUsed()
        {
            Start();
            var pads = Engine.SceneObjects().Where(g => g.name == "Teleporter(Clone)").Select(g => g.GetComponent<teleporterScript>()).ToList();
            int before = pads[0].charge;
            // One bullet toward (-20, 5) should add exactly one charge to the first pad.
            AimAt(-20, 5);
            Run("key Mouse0", "wait 0.8");
            Assert.Equal(before + 1, pads[0].charge);
            foreach (var pad in pads) pad.charge = pad.chargeMaxValue;
            // With every pad full, the moves put the ship on a pad and its press prompt appears.
            // Space should then move the ship to exactly (-20, -15), mark all pads used and show
            // TELEPORTED.
            Run("hold A", "wait 1", "release A", "hold W", "wait 0.25", "release W", "wait 0.1");
            Assert.True(pads[0].press.enabled);
            Run("key Space", "wait 0.2");
            Assert.Equal(new Vector2(-20, -15), (Vector2)Player.transform.position);
            Assert.All(pads, p => Assert.Equal("USED TELEPORTER", p.label.text));
            Assert.Equal("TELEPORTED", Hero.MMtxt.text);
        }

        [Fact]
        public void G8_TheSawKillsThePlayer()
        {
            Start();
            // At about 20 a second this runs some 35 left and then up into the saw, which ends the
            // game.
            Run("hold A", "wait 1.75", "release A", "hold W", "wait 1");
            Assert.True(heroPlayer.gameIsOver);
        }

        [Fact]
        public void G9_UpgradeShopSpendsOrbsUpToMax()
        {
            Start();
            Run("hold D", "wait 1.75", "release D", "hold W", "wait 1", "release W", "wait 0.1");
            Assert.True(Find("UpgradeStationPress(Clone)") == null && heroPlayer.onUpgrade);
            // Space should open UpgradeScreen and hide MainUI. Prices and levels start at 50, 50,
            // 100, 75 and 200, 10, 1, 0.3.
            Run("key Space");
            Assert.True(Find("UpgradeScreen").activeSelf);
            Assert.False(Find("MainUI").activeSelf);
            string[] Prices() => new[] { "HeatPrice", "HealthPrice", "WeaponPrice", "SlowModePrice" }.Select(Text).ToArray();
            Assert.Equal(new[] { "50", "50", "100", "75" }, Prices());
            Assert.Equal("200 10 1 0.3", string.Join(" ", new[] { "HeatLevel", "HealthLevel", "WeaponLevel", "SlowModeLevel" }.Select(Text)));

            // A weapon upgrade tried with the orbs of a new game should turn OrbCount to a colour
            // with green below 0.5.
            Run("call heroPlayer upgradeWeaponLevel", "wait 0.1");
            Assert.True(Find("OrbCount").GetComponent<Text>().color.g < 0.5f);
            heroPlayer.orbs = 1000;
            // From 1000 orbs, heat 50, health 50 and slow mode 75 cost 175 and leave 825. The heat
            // limit rises from 200 to 250, max health from 10 to 15, and the prices become 100,
            // 75, 100 and 100.
            Run("call heroPlayer upgradeHeatLimit", "call heroPlayer upgradeMaxHealth", "call heroPlayer upgradeSlowMode");
            Assert.Equal(825f, heroPlayer.orbs);
            Assert.Equal(250f, heroPlayer.overheatLimit);
            Assert.Equal(15f, heroPlayer.maxHealth);
            Assert.Equal(new[] { "100", "75", "100", "100" }, Prices());
            // Four weapon calls should end at level 4 with 225 of the 825 orbs left, and the price
            // should then read MAX.
            Run("call heroPlayer upgradeWeaponLevel", "call heroPlayer upgradeWeaponLevel", "call heroPlayer upgradeWeaponLevel", "call heroPlayer upgradeWeaponLevel");
            Assert.Equal(4, heroPlayer.weaponLevel);
            Assert.Equal(225f, heroPlayer.orbs);
            Assert.Equal("MAX", Text("WeaponPrice"));
            heroPlayer.orbs = 1000;
            // Slow mode should reach MAX within four calls, and a further call should spend
            // nothing.
            for (int i = 0; i < 4; i++) Run("call heroPlayer upgradeSlowMode");
            Assert.Equal("MAX", Text("SlowModePrice"));
            float left = heroPlayer.orbs;
            Run("call heroPlayer upgradeSlowMode");
            Assert.Equal(left, heroPlayer.orbs);

            Run("key Space");
            Assert.False(Find("UpgradeScreen").activeSelf);
            Assert.True(Find("MainUI").activeSelf);
        }

        [Fact]
        public void G10_ModShopChangesTheShots()
        {
            Start();
            // Right for 1 s and then up for 0.25 s reaches the mod station, where Space opens
            // ModScreen with prices 100, 75, 75 and 50.
            Run("hold D", "wait 1", "release D", "hold W", "wait 0.25", "release W", "wait 0.1", "key Space");
            Assert.True(Find("ModScreen").activeSelf);
            Assert.Equal("100 75 75 50", string.Join(" ", new[] { "SpreadPrice", "FireRatePrice", "BlastRadiusPrice", "MissileSpeedPrice" }.Select(Text)));
            heroPlayer.orbs = 5000;
            for (int i = 0; i < 5; i++)
                Run("call heroPlayer upgradeSpreadValue", "call heroPlayer upgradeFireRateLevel", "call heroPlayer upgradeMissileRadius", "call heroPlayer upgradeMissileSpeed");
            // Each mod allows four buys and the fifth call spends nothing. Spread costs 850, fire
            // rate and blast radius 750 each, and missile speed 650, 3000 in all, which leaves
            // 2000 of the 5000.
            Assert.Equal(5000 - (100 + 175 + 250 + 325) - 2 * (75 + 150 + 225 + 300) - (50 + 125 + 200 + 275), heroPlayer.orbs);
            Assert.Equal("MAX MAX MAX MAX", string.Join(" ", new[] { "SpreadPrice", "FireRatePrice", "BlastRadiusPrice", "MissileSpeedPrice" }.Select(Text)));
            var bar = Find("SpreadBar").GetComponent<segmentedBar>();
            // At max spread the bar shows its fourth sprite and the bullet speed is 4.
            Assert.Equal(bar.images[3], bar.GetComponent<Image>().sprite);
            Assert.Equal(4, heroPlayer.bulletspeed);

            Run("key Space", "mouse 960 1000", "key Mouse0");
            // At max spread one click should fire 5 bullets.
            Assert.Equal(5, Count("bullet"));
            Run("wait 1", "key Mouse1");
            // At max missile speed, four times the missile's speed should be 75 + 4 * 120 = 555,
            // within 1.0, so the speed is about 138.75.
            Assert.Equal(75 + 4 * 120, GameObject.FindGameObjectWithTag("missile").GetComponent<Rigidbody2D>().velocity.magnitude * 4, 1.0);
        }

        [Fact]
        public void G11_BulletTimeAfterSixSeconds()
        {
            Start(1);
            // Before six seconds Space does not start slow mode. Afterwards it sets timeScale to
            // 0.3, and a second of slow mode adds 10 to 40 heat.
            Run("key Space");
            Assert.False(Hero.slowMode);
            Run("wait 5.5", "key Space", "wait 0.1");
            Assert.True(Hero.slowMode);
            Assert.Equal(0.3f, Time.timeScale, 3);
            Run("wait 1");
            Assert.InRange(heroPlayer.overheatValue, 10, 40);
            Run("key Space");
            Assert.False(Hero.slowMode);
            Assert.Equal(1f, Time.timeScale);

            Run("key Space", "wait 0.1");
            // Heat of 199 is one below the 200 limit, so within 0.2 s slow mode's heat should
            // overheat the guns, which ends slow mode and shows OVERHEAT.
            heroPlayer.overheatValue = 199;
            Run("wait 0.2");
            Assert.False(Hero.slowMode);
            Assert.Equal("OVERHEAT", Hero.MMtxt.text);
        }

        [Fact]
        public void G12_PauseRestartAndQuit()
        {
            Start(1);
            // Escape is ignored before six seconds. Once paused, timeScale is 0 and a second of
            // waiting should leave gameTimer unchanged.
            Run("key Escape");
            Assert.False(heroPlayer.gamePaused);
            Run("wait 5.5", "key Escape");
            Assert.True(heroPlayer.gamePaused);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Find("PauseScreen").activeSelf);
            int timer = heroPlayer.gameTimer;
            Run("wait 1");
            Assert.Equal(timer, heroPlayer.gameTimer);
            Run("key Escape");
            Assert.False(heroPlayer.gamePaused);
            // Space also resumes from pause and hides PauseScreen.
            Run("key Escape", "key Space");
            Assert.False(heroPlayer.gamePaused);
            Assert.False(Find("PauseScreen").activeSelf);

            GameObject before = Player;
            // R on the mod station restarts with a new Player object, a gameTimer of 1 to 30 after
            // 0.2 s and a grace period. After 7 s more, a click fires again.
            Run("hold D", "wait 1", "release D", "hold W", "wait 0.25", "release W", "wait 0.1", "key R", "wait 0.2");
            Assert.NotSame(before, Player);
            Assert.InRange(heroPlayer.gameTimer, 1, 30);
            Assert.True(heroPlayer.gracePeriod);
            Run("wait 7", "mouse 960 1000", "key Mouse0");
            Assert.Equal(1, Count("bullet"));
            // After the restart the upgrade station should open UpgradeScreen and not ModScreen.
            Run("hold D", "wait 1.75", "release D", "hold W", "wait 1", "release W", "wait 0.1", "key Space");
            Assert.True(Find("UpgradeScreen").activeSelf);
            Assert.False(Find("ModScreen").activeSelf);
            Run("key Space");

            // Quitting to the menu makes scene 0 active, and entering endless from there must show
            // the leaderboard message and log no error.
            Run("key Escape", "call heroPlayer QuitToMenu", "wait 0.2");
            Assert.Equal(0, Engine.ActiveScene);
            Run("call MenuManager enterEndless", "wait 1");
            Assert.Equal("Leaderboards sucessfully loaded!", Text("CornerText"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void G13_SettingsAreSavedForTheNextGame()
        {
            Start();
            // Escape pauses, and PauseToggle.toggle opens Settings, where the music shows 50.
            Run("key Escape", "call PauseToggle toggle");
            Assert.True(Find("Settings").activeSelf);
            Assert.Equal("50", Text("MusicVolumeValue"));
            // Each setting should take effect at once: the volume text, the ship's AudioSource,
            // the mixer's fxvol, forwardPanFactor, Screen.fullScreen, showDeviceHelp and a culled
            // Score renderer.
            Run("set MusicVolume 0.8", "set SFXVolume 0.25", "set CameraPan 0.6", "set FullScreen false", "set ShowDeviceHelp false", "set HideHUD true");
            Assert.Equal("80", Text("MusicVolumeValue"));
            Assert.Equal(0.8f, Player.GetComponent<AudioSource>().volume);
            Assert.True(Hero.musicMixerGroup.audioMixer.GetFloat("fxvol", out float fx) && fx == -60);
            Assert.Equal(0.6f, Hero.forwardPanFactor);
            Assert.False(Screen.fullScreen);
            Assert.False(heroPlayer.showDeviceHelp);
            Assert.True(Find("Score").GetComponent<CanvasRenderer>().cull);

            // After a restart the settings should apply again. With device help off, the beacon's
            // help text is empty, and the settings widgets keep their values.
            Run("call heroPlayer Restart", "wait 0.2");
            Assert.Equal(0.8f, Player.GetComponent<AudioSource>().volume);
            Assert.Equal(0.6f, Hero.forwardPanFactor);
            Assert.True(Find("Score").GetComponent<CanvasRenderer>().cull);
            Assert.Equal("", Device("Beacon").GetComponent<beaconScript>().helptext.text);
            Run("wait 6", "key Escape", "call PauseToggle toggle");
            Assert.Equal("25", Text("SFXVolumeValue"));
            Assert.False(Find("ShowDeviceHelp").GetComponent<Toggle>().isOn);
            Assert.True(Find("HideHUD").GetComponent<Toggle>().isOn);
            // showDeviceHelp and Screen.fullScreen are statics that outlive this test, so they are
            // set back for the tests that follow.
            heroPlayer.showDeviceHelp = true;
            Screen.fullScreen = true;
        }

        [Fact]
        public void G14_HudTracksRecordsBarsAndBuffs()
        {
            // The saved records and the Octo-Shot cheat should shape the opening HUD: 100 points
            // left to the high score, a time counting down from the saved best, and the cheat list
            // in BriefUI.
            Start(1, () => { PlayerPrefs.SetInt("hiscorePLANE", 100); PlayerPrefs.SetInt("besttimePLANE", 1000); PlayerPrefs.SetInt("C_OCTOSHOT", 1); });
            Assert.Equal("SCORE 100 MORE TO BEAT HI-SCORE", Text("ScoreToBeat"));
            Assert.StartsWith("SURVIVE 00:09:", Text("TimeToBeat"));
            Assert.EndsWith(" LONGER TO BEAT BEST TIME", Text("TimeToBeat"));
            Assert.True(Find("BriefUI").activeSelf);
            Assert.False(Find("RuntimeUI").activeSelf);
            Assert.Equal("Cheats Used:\nOcto-Shot", Text("CheatIndicator"));
            Run("wait 5");
            Assert.False(Find("BriefUI").activeSelf);
            Assert.True(Find("RuntimeUI").activeSelf);

            // After 4.5 s more, both records are passed and the HUD should say so. Health 5 of a
            // maximum of 10 fills half the bar, and the speed timer lights SpeedIcon.
            heroPlayer.currentscore = 150;
            heroPlayer.orbs = 7;
            heroPlayer.playerHealth = 5;
            heroPlayer.P_speedtimer = 10;
            Run("wait 4.5");
            Assert.Equal("150", Text("Score"));
            Assert.Equal("NEW HIGH SCORE!", Text("ScoreToBeat"));
            Assert.Equal("NEW BEST TIME!", Text("TimeToBeat"));
            Assert.Equal("7", Text("OrbCounter"));
            Assert.Equal(0.5f, Find("HealthBar").GetComponent<Image>().fillAmount);
            Assert.True(Find("SpeedIcon").GetComponent<Image>().enabled);
            Assert.StartsWith("00:10:", Text("Time"));
        }

        [Fact]
        public void G15_GameOverSavesRecordsWithoutCheats()
        {
            Start(saved: () => { PlayerPrefs.SetInt("hiscorePLANE", 5); PlayerPrefs.SetInt("totalgamesplayed", 2); });
            heroPlayer.currentscore = 40;
            // One bullet fired before the death should make totalbulletsfired 1.
            Run("mouse 960 1000", "key Mouse0");
            // Health 0 ends the game on the next step. A score of 40 beats the saved 5, the games
            // count goes from 2 to 3, and the best time equals gameTimer.
            heroPlayer.playerHealth = 0;
            Run("wait 0.1");
            Assert.True(Find("GameOverScreen").activeSelf);
            Assert.Equal("40", Text("GameOverScore"));
            Assert.Equal(Text("GameOverTime"), Text("PauseTime"));
            Assert.Equal(40, PlayerPrefs.GetInt("hiscorePLANE"));
            Assert.Equal(heroPlayer.gameTimer, PlayerPrefs.GetInt("besttimePLANE"));
            Assert.Equal(3, PlayerPrefs.GetInt("totalgamesplayed"));
            Assert.Equal(1, PlayerPrefs.GetInt("totalbulletsfired"));

            // With cheats saved, the test expects no record keys at all, even though the first
            // game wrote them, and a game-over statement from GameOverStatements.
            Start(saved: () => { PlayerPrefs.SetInt("C_FUNNYDEATHS", 1); PlayerPrefs.SetInt("C_INFORBS", 1); });
            heroPlayer.currentscore = 40;
            heroPlayer.playerHealth = 0;
            Run("wait 0.1");
            Assert.False(PlayerPrefs.HasKey("hiscorePLANE"));
            Assert.False(PlayerPrefs.HasKey("totalgamesplayed"));
            Assert.Contains(Text("GameOverStatement"), Hero.GameOverStatements);
        }

        [Fact]
        public void G16_MinimapMarksDevicesAndFollowsTheShip()
        {
            Start(1);
            Transform mapBG = Find("MapBG").transform;
            Assert.Equal(10, mapBG.childCount);
            // PlayerMark is the last of MapBG's 10 children, which in Unity UI draws it over the
            // others.
            Assert.Same(Find("PlayerMark").transform, mapBG.GetChild(9));
            Vector3 mark = Find("PlayerMark").transform.position;
            // Moving with Tab held should hide the minimap and raise the mark. After 5 s with W
            // released the minimap shows again, and releasing Tab hides it.
            Run("hold Tab", "hold W", "wait 0.5");
            Assert.False(Find("Minimap").activeSelf);
            Assert.True(Find("PlayerMark").transform.position.y > mark.y);
            Run("release W", "wait 5");
            Assert.True(Find("Minimap").activeSelf);
            Run("release Tab");
            Assert.False(Find("Minimap").activeSelf);
        }

        [Fact]
        public void G17_LevelColoursLightsAndLens()
        {
            Start(1);
            var grid = Player.GetComponent<GridModifier>();
            // The ground's two colours come from one pair in colorCollection. The walls share the
            // first colour, the stars the second, and the saw sprite takes the selected pair's
            // second.
            Assert.Contains(grid.colorCollection, p => p.col1 == grid.ground.GetColor("_Color1") && p.col2 == grid.ground.GetColor("_Color2"));
            Assert.Equal(grid.ground.GetColor("_Color1"), grid.walls.GetColor("_Color1"));
            Assert.Equal(grid.ground.GetColor("_Color2"), grid.stars.GetColor("_Color2"));
            Assert.Equal(grid.selectedColPair.col2, Device("Saw").GetComponent<SawScript>().sprite.color);
            Assert.Equal(60f, Find("CM vcam").GetComponent<CinemachineVirtualCamera>().m_Lens.FieldOfView);

            var muzzle = Find("MuzzleFlash").GetComponent<Light>();
            // The muzzle light starts at (0, 255, 253), and a shot should raise its intensity
            // above 2.
            Assert.Equal((Color)new Color32(0, 255, 253, 255), muzzle.color);
            Run("mouse 960 1000", "key Mouse0");
            Assert.True(muzzle.intensity > 2);
            // Weapon level 2 should switch the muzzle colour to col2 and give BulletExplosion a
            // colour gradient that starts at (255, 209, 73).
            heroPlayer.weaponLevel = 2;
            Spawn("Bomber", 0, 8);
            Run("key Mouse0", "wait 0.3");
            Assert.Equal(muzzle.GetComponent<MuzzleFlash>().col2, muzzle.color);
            var flash = Engine.SceneObjects().First(g => g.name == "BulletExplosion(Clone)").GetComponent<ParticleSystem>().colorOverLifetime;
            Assert.True(flash.enabled);
            Assert.Equal((Color)new Color32(255, 209, 73, 255), flash.color.gradient.colorKeys[0].color);

            // With C_XMODE saved, the ground should take its first colour from hellcolors.
            Start(1, () => PlayerPrefs.SetInt("C_XMODE", 1));
            grid = Player.GetComponent<GridModifier>();
            Assert.Equal(grid.hellcolors.col1, grid.ground.GetColor("_Color1"));
        }

        [Fact]
        public void TwoMinutesOfFireLogNoException()
        {
            // Two minutes of held fire with the spawner on must log no error.
            Start(0, spawning: true);
            Run("mouse 960 1000", "hold Mouse0", "wait 120");
            Assert.Empty(Engine.Errors);
        }
    }
}
