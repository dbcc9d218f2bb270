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
            Get<SpawnerScript>().isActivated = spawning;
            Device("Turret").GetComponent<TurretScript>().charge = 0;
            Run($"wait {seconds}");
        }

        static GameObject Spawn(string enemy, float x, float y) =>
            Object.Instantiate(Get<SpawnerScript>().enemies.First(e => e.name == enemy), new Vector3(x, y, 0), Quaternion.identity);

        /// <summary>Points the mouse from the screen centre toward a world point.</summary>
        static void AimAt(float x, float y)
        {
            Vector2 d = (new Vector2(x, y) - (Vector2)Player.transform.position).normalized * 400;
            Run($"mouse {960 + d.x} {540 + d.y}");
        }

        static GameObject Device(string name) => Engine.SceneObjects().First(g => g.name == name + "(Clone)");

        [Fact]
        public void G1_ShipMovesFacesTheAimAndTheCameraLeads()
        {
            Start(1);
            Run("mouse 1920 540", "hold W", "wait 1", "release W");
            Assert.Equal(20f, Player.transform.position.y, 1.0);
            Assert.Equal(270f, Player.transform.eulerAngles.z, 1.0);
            Assert.Equal(0.35f, Find("CM vcam").GetComponent<CinemachineFramingTransposer>().m_ScreenX, 2);

            heroPlayer.P_speedtimer = 10;
            Run("hold D", "wait 1", "release D");
            Assert.Equal(40f, Player.transform.position.x, 1.5);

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
            Run("key Mouse0");
            Assert.Equal(1, Count("bullet"));
            Assert.InRange(heroPlayer.overheatValue, 5, 11);
            Run("wait 0.5");
            Assert.True(heroPlayer.overheatValue <= 0);
            Run("key Mouse1");
            Assert.Equal(1, Count("missile"));
            Assert.InRange(heroPlayer.overheatValue, 50, 60);

            Run("key Mouse1", "key Mouse1", "key Mouse1");
            Assert.Equal("OVERHEAT", Hero.MMtxt.text);
            Assert.Equal(8f, heroPlayer.playerHealth);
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
            Run("mouse 960 1000", "key Mouse0");
            bool flashed = false;
            for (int i = 0; i < 30 && enemy.health == 30; i++) Run("wait 0.017");
            flashed = target.GetComponent<SpriteRenderer>().color == Color.white;
            Assert.Equal(29, enemy.health);
            Assert.True(flashed);
            Run("wait 0.2");
            Assert.NotEqual(Color.white, target.GetComponent<SpriteRenderer>().color);

            heroPlayer.P_highenergy = 5;
            Run("key Mouse0", "wait 0.3");
            Assert.Equal(19, enemy.health);

            heroPlayer.P_highenergy = 0;
            var near = Spawn("Bomber", 5, 8).GetComponent<BasicEnemyLogic>();
            Run("key Mouse1", "wait 0.5");
            Assert.InRange(enemy.health, 5, 7);
            Assert.InRange(near.health, 23, 28);
            Assert.NotEqual(Vector2.zero, near.GetComponent<Rigidbody2D>().velocity);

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
            drone.GetComponent<BasicEnemyLogic>().ChanceSize = 2;
            heroPlayer.scoreMultiplier = 1;
            heroPlayer.P_highenergy = 5;
            Run("mouse 960 1000", "key Mouse0", "wait 0.3");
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
            Assert.Equal(1, Shots("Shooter", 0, 12, 4.5f));
            Assert.Equal(9f, heroPlayer.playerHealth);
            Assert.True(hurt);
            Assert.Equal(0, Shots("Shooter", 0, 25, 3.1f));
            Assert.Equal(3, Shots("FanShooter", 12, 0, 3.6f));
            Assert.Equal(8, Shots("RingSpreader", 15, 0, 3.1f));
            Assert.Equal(1, Shots("Sprayer", -15, 0, 2.6f));
            Assert.Equal(0, Shots("Sprayer", -25, 0, 2.6f));
            Assert.Equal(8, Shots("Bomber", -25, 0, 5.5f));

            heroPlayer.playerHealth = 5;
            Spawn("Drone", 0, 1.5f);
            Run("wait 0.1");
            Assert.True(heroPlayer.gameIsOver);
            Assert.True(Find("GameOverScreen").activeSelf);
        }

        [Fact]
        public void G6_SpawnerAddsEnemiesAfterSixSecondsUpToTheCap()
        {
            Start(0, spawning: true, maxEnemies: 3);
            Run("wait 5.5");
            Assert.Equal(0, Count("enemy"));
            Run("wait 1.5");
            Assert.Equal(1, Count("enemy"));
            Assert.True(GameObject.FindGameObjectsWithTag("enemy").All(e => (Vector2)e.transform.position == Host.GameScene.SpawnerPosition));
            Run("wait 6");
            Assert.Equal(3, Count("enemy"));
            Run("wait 3");
            Assert.Equal(3, Count("enemy"));
            string[] early = { "Drone(Clone)", "Shooter(Clone)", "FanShooter(Clone)" };
            Assert.All(GameObject.FindGameObjectsWithTag("enemy"), e => Assert.Contains(e.name, early));
        }

        [Fact]
        public void G6_LaterUnitsWidenTheRangeWithinTheList()
        {
            Start(7, spawning: true, maxEnemies: 1000);
            Get<SpawnerScript>().interval = 0.05f;
            for (int unit = 1; unit <= 8; unit++) { heroPlayer.gameTimer = 3000 * unit; Run("wait 1"); }
            Assert.Empty(Engine.Errors);
            Assert.Contains(GameObject.FindGameObjectsWithTag("enemy"), e => e.name == "Bomber(Clone)");
        }

        [Fact]
        public void G6_ExtremeModeSpawnsEveryFourSecondsFromTypeFour()
        {
            Start(7.1f, () => PlayerPrefs.SetInt("C_XMODE", 1), spawning: true);
            Assert.Equal(1, Count("enemy"));
            Run("wait 2.5");
            Assert.Equal(1, Count("enemy"));
            Run("wait 8");
            Assert.Equal(3, Count("enemy"));
            Assert.All(GameObject.FindGameObjectsWithTag("enemy"), e => Assert.Contains(e.name, new[] { "Sprayer(Clone)", "Bomber(Clone)" }));
        }

        [Fact]
        public void G7_OrbsHomeInAndExpire()
        {
            Start();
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
                GameObject p = Object.Instantiate(powerUp, Player.transform.position + new Vector3(0, 2.5f, 0), Quaternion.identity);
                Run("wait 0.5");
                return p;
            }
            heroPlayer.playerHealth = 5;
            Assert.False(Take(enemy.healthPowerup));
            Assert.Equal(8f, heroPlayer.playerHealth);
            Assert.Equal("HEALTH+", Hero.MMtxt.text);

            Take(enemy.speedPowerup);
            Assert.Equal("SPEED+", Hero.MMtxt.text);
            Run("wait 9");
            Assert.True(heroPlayer.P_speedtimer > 0);
            Run("wait 1");
            Assert.Equal(0f, heroPlayer.P_speedtimer);

            Take(enemy.multiplyPowerup);
            Assert.Equal("SCORE BOOST", Hero.MMtxt.text);
            Assert.InRange(heroPlayer.scoreMultiplier, 2, 3);
            Run("wait 7");
            Assert.Equal(1, heroPlayer.scoreMultiplier);

            heroPlayer.overheatTimer = 300;
            Take(enemy.overheatPowerup);
            Assert.Equal("DAMAGE BOOST", Hero.MMtxt.text);
            Assert.True(heroPlayer.higherPower);
            Assert.True(heroPlayer.overheatTimer <= 0);

            Take(enemy.shieldPowerup);
            Assert.Equal("SHIELD", Hero.MMtxt.text);
            Assert.True(heroPlayer.shieldInScene);
            Assert.Equal(1, Count("shield"));
            var drop = Object.Instantiate(enemy.gameObject, new Vector3(30, 30, 0), Quaternion.identity).GetComponent<BasicEnemyLogic>();
            drop.ChanceSize = 5;
            Run("wait 0.05");
            for (int i = 0; i < 50; i++) { Random.InitState(i); if (Random.Range(1, 5) == 4) { Random.InitState(i); break; } }
            drop.death();
            Run("wait 0.1");
            Assert.Equal(0, Count("p_shield"));
            Run("wait 10");
            Assert.False(heroPlayer.shieldInScene);
            Assert.Equal(0, Count("shield"));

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
            Assert.All(Host.GameScene.DeviceSpawners, p => Assert.Single(rootDevices, d => (Vector2)d.transform.position == p));

            var beacon = Device("Beacon").GetComponent<beaconScript>();
            beacon.energyCount = 99;
            GameObject far = Spawn("Drone", -10, 30);
            AimAt(20, -15);
            Run("key Mouse0", "wait 1");
            Assert.True(beacon.energyCount >= 100);
            Run("wait 10");
            Assert.False(far);
            Assert.True(beacon.disabled);
            Assert.Equal("USED DETONATOR", beacon.label.text);

            GameObject shot = Object.Instantiate(Get<SpawnerScript>().enemies[3].GetComponent<Spread1Script>().enemyBullet, new Vector3(20, -10, 0), Quaternion.Euler(0, 0, 180));
            Run("wait 0.5");
            Assert.False(shot);

            var turret = Device("Turret").GetComponent<TurretScript>();
            turret.charge = 10;
            var target = Spawn("Bomber", 20, -20).GetComponent<BasicEnemyLogic>();
            Run("wait 2");
            Assert.True(turret.charge < 10);
            Assert.True(target.health < 30);

            int killed = heroPlayer.enemieskilled;
            Spawn("Drone", -35, 20);
            Run("wait 0.1");
            Assert.Equal(killed + 1, heroPlayer.enemieskilled);

            var dispenser = Device("HealthDispenser").GetComponent<healthDispenserScript>();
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
            AimAt(-20, 5);
            Run("key Mouse0", "wait 0.8");
            Assert.Equal(before + 1, pads[0].charge);
            foreach (var pad in pads) pad.charge = pad.chargeMaxValue;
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
            Run("hold A", "wait 1.75", "release A", "hold W", "wait 1");
            Assert.True(heroPlayer.gameIsOver);
        }
    }
}
