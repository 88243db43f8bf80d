/*
 * Builds three small developer scenes, each a single new GameObject with one script. Bullet
 * registers its two prefab builders before the Resources.Load calls that ask for those names.
 */
using TMPro.Examples;
using UnityEngine;

/// <summary>
/// The developer scenes: the series logger, the projectile trial and the text benchmark.
/// </summary>
public static class DevScenes
{
    public static void Test()
    {
        Test test = new GameObject("Test").AddComponent<Test>();
        test.N1 = 2;
        test.D = 3;
        test.Num = 5;
    }

    public static void Bullet()
    {
        // Each builder returns a new bare object carrying only a ProjectileScript.
        Host.RegisterPrefab("Fireball", () => new GameObject("Fireball").AddComponent<ProjectileScript>().gameObject);
        Host.RegisterPrefab("Arrow", () => new GameObject("Arrow").AddComponent<ProjectileScript>().gameObject);
        TestBullet bullet = new GameObject("TestBullet").AddComponent<TestBullet>();
        bullet.projectiles = new[] { Resources.Load("Fireball") as GameObject, Resources.Load("Arrow") as GameObject };
    }

    public static void Benchmark()
    {
        new GameObject("Benchmark03").AddComponent<Benchmark03>();
    }
}
