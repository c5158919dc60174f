using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives Scene1 as the host does: frames at 60 a second, keys, mouse, wand and menu buttons.
/// </summary>
static class Play
{
    public static void Load()
    {
        Scene1.Register();
        Host.Load("Scene1");
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60f); i++)
        {
            Host.Frame(1f / 60f);
        }
    }

    // Loads Scene1 and plays the intro through with a trigger press: the game runs at level 0.
    public static GM Start()
    {
        Load();
        TiltFive.Input.trigger = 1f;
        Wait(6f);
        TiltFive.Input.trigger = 0f;
        Wait(0.1f);
        return GM.instance;
    }

    public static void Key(KeyCode key)
    {
        UnityEngine.Input.keysDown.Add(key);
        Wait(1f / 60f);
    }

    // A menu click is handled within a frame.
    public static void Button(string name)
    {
        typeof(GM).GetMethod(name).Invoke(GM.instance, null);
        Host.Frame(0f);
    }

    public static GameObject[] Tagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    public static T[] All<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    public static GameObject Spawn(GameObject prefab, Vector3 at)
    {
        return UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);
    }

    // An enemy missile of a level at a point; a still one keeps its place.
    public static projectile Missile(Vector3 at, bool still = false, int level = 1)
    {
        GameObject prefab = level == 0 ? GM.instance.attackMissileLinearPrefab : GM.instance.LevelConfigPrefab[level].GetComponent<loadlevelconfig>().attackMissileLinearPrefab;
        projectile missile = Spawn(prefab, at).GetComponent<projectile>();
        if (still)
        {
            missile.bypassGMthrust = true;
            missile.thrust = missile.variance = 0f;
        }
        return missile;
    }

    // A player explosion at a point.
    public static explode Boom(Vector3 at)
    {
        return Spawn(GM.instance.playerMissilePrefab[0].GetComponent<player_projectile>().explosion, at).GetComponent<explode>();
    }

    public static Vector3 Above(GameObject go, float height)
    {
        return go.transform.position + new Vector3(0f, height, 0f);
    }

    // The pointer's screen position for a board point, as the pointer plane maps it.
    public static void Aim(Vector3 at)
    {
        UnityEngine.Input.mousePosition = new Vector3((at.x + 4f) * 240f, (at.z + 4f) * 135f, 0f);
        Wait(1f / 60f);
    }

    public static string Output(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= within, "expected " + expected + ", was " + actual);
    }
}
