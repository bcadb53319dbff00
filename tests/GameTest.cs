/*
 * Sets up a shared harness for the game tests and gives them helpers to start the program, send it
 * commands and inspect its objects. The static constructor runs once and routes every HttpClient
 * through the promo server, so promo downloads reach it. Each test instance then captures the
 * console, resets the engine and the ad flag, and wipes PlayerPrefs. A test writes its profile or
 * control state first, then calls Start and Do, then checks objects by name or the printed output.
 * Parallel runs are off because the console writer, PlayerPrefs and the engine are shared static
 * state.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as the host does, from clean PlayerPrefs, and reads what it prints.
/// The promo server runs beside it, reached through the proxy setting.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// Console.SetOut points all program output here, so tests search this text; tests clear its
    /// builder when they must check only the output that comes afterwards.
    /// </summary>
    protected readonly StringWriter Out = new StringWriter();

    static GameTest()
    {
        // HttpClient.DefaultProxy is process-wide, so any client that sets no proxy of its own
        // sends its requests to the promo server's local endpoint.
        HttpClient.DefaultProxy = new WebProxy("http://" + PromoServer.Start(0, AppContext.BaseDirectory).LocalEndpoint);
    }

    protected GameTest()
    {
        Console.SetOut(Out);
        Engine.Reset();
        Appodeal.VideoClosedEarly = false;
        // Saving the emptied prefs clears the store as well, so nothing written by an earlier test
        // carries over.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    /// <summary>Starts the program anew: what was saved stays.</summary>
    protected static void Start(bool online = false, bool russian = false)
    {
        Engine.Reset();
        // Language and reachability are set before Host.Start so that the scripts being started
        // see them.
        Application.systemLanguage = russian ? SystemLanguage.Russian : SystemLanguage.English;
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        Host.Start();
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static T Get<T>(string name)
    {
        // GameObject.Find gives null for a missing object, so this throws NullReferenceException;
        // use Shown to test for presence.
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    protected static void GiveCar(int index = 0)
    {
        // Tab 0 holds the cars: ShopTests reads a bought first car back as GetItem(0, 0).
        PlayerProfiler.SetItem(0, index);
        PlayerProfiler.SetEquipedItem(0, index);
        PlayerProfiler.IsCarEquiped = true;
    }

    protected static void StartRace(int level = 1, bool online = false, int car = 0)
    {
        GiveCar(car);
        // With controls set and the level open, the click on "level" + n loads the race and does
        // not stop at the ControlsPanel or at a locked level.
        ControlsManager.IsControlsSet = true;
        LevelsInfo.SetStatus(level, true);
        Start(online);
        Do("Play", "level" + level);
    }

    protected static void DriveLaps(int laps)
    {
        for (var lap = 0; lap < laps; lap++)
        {
            // One lap is WP1 through WP5 and then WP0, the start line; after one such pass the lap
            // label reads "2/3", so DriveLaps(3) finishes a race.
            foreach (var waypoint in new[] { 1, 2, 3, 4, 5, 0 }) Do("move PlayerCar WP" + waypoint);
        }
    }
}
