/*
 * Checks missile blast damage against drones placed along a line. BlastDamage builds the setup in
 * scene 1 and asserts the falloff formula for every drone. The test then compares the results
 * across distances and blast levels.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>Rules the game's jobs rest on, beyond one test a job.</summary>
    public class RuleTests
    {
        /// <summary>A missile set to go off where it is made, among drones at the given distances.</summary>
        static int[] BlastDamage(int blastLevel, params float[] distances)
        {
            Load(1);
            // The spawner is switched off so only the placed Bombers can be hit.
            Get<SpawnerScript>().isActivated = false;
            Get<heroPlayer>().blastLevel = blastLevel;
            GameObject[] enemies = Get<SpawnerScript>().enemies;
            var drones = distances.Select(d => Object.Instantiate(enemies.First(e => e.name == "Bomber"), new Vector3(d, 20, 0), Quaternion.identity).GetComponent<BasicEnemyLogic>()).ToArray();
            GameObject missile = Object.Instantiate(Get<heroPlayer>().missilePrefab, new Vector3(0, 20, 0), Quaternion.Euler(0, 0, 90));
            missile.GetComponent<MissileScript>().lifetime = 1;
            Vector3[] at = drones.Select(d => d.transform.position).ToArray();
            Run("wait 0.1");
            Assert.False(missile);
            // Damage is 15 scaled by how far inside the radius the drone's edge lies, taking 30 as
            // starting health. At level 0 the radius is 7: a drone 3 away has edge 2, and (1 -
            // 2/7) * 15 gives 10. At 6 away it gives 4, and at 9.5 the edge of 8.5 is outside the
            // radius, giving 0. At level 2 the radius is 10, so 9.5 away gives 2.
            float radius = 7 + 1.5f * blastLevel;
            for (int i = 0; i < drones.Length; i++)
            {
                float edge = Vector2.Distance(at[i], missile.transform.position) - 1;
                Assert.Equal((int)(Mathf.Clamp01(1 - edge / radius) * 15), 30 - drones[i].health);
            }
            return drones.Select(d => 30 - d.health).ToArray();
        }

        [Fact]
        public void MissileDamageFallsOffToTheEdgeOfTheBlast()
        {
            int[] damage = BlastDamage(0, 3, 6, 9.5f);
            Assert.True(damage[0] > damage[1] && damage[1] > 0);
            Assert.Equal(0, damage[2]);
            Assert.True(BlastDamage(2, 9.5f)[0] > 0);
        }
    }
}
