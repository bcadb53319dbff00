/*
 * Checks a race from start to finish: the grid and HUD set-up, waypoint order driving checkpoints,
 * place and laps, the finish and end panels with score, the video bonus, pause, respawn, camera
 * switching and props. Each test goes through StartRace, which gives a car and opens a level, then
 * moves cars onto named objects with "move" and advances time with "wait". Scores are checked
 * against the starting 5000 points, which persist across restarts within a test.
 */
using System;
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : GameTest
{
    [Fact]
    public void RaceStartsOnOneTrackWithFiveCarsOnTheGridAndTheChosenControls()
    {
        ControlsManager.ControlTypeValue = 3;
        StartRace();
        var track = GameManager.Instance.TrackIndex;
        // Exactly one of Track0 to Track3 shows, the one GameManager chose.
        Assert.Equal(new[] { "Track" + track }, Enumerable.Range(0, 4).Select(i => "Track" + i).Where(Shown));
        var grid = UnityEngine.Object.FindObjectsOfType<StartPositionScript>().Select(s => s.transform.position).ToList();
        var cars = UnityEngine.Object.FindObjectsOfType<WaypointsTracker>().Select(c => c.transform.position).ToList();
        // Five cars stand at distinct points, and each point is a start position.
        Assert.Equal(5, cars.Distinct().Count());
        Assert.All(cars, position => Assert.Contains(position, grid));
        Assert.True(Shown("Arrows") && !Shown("Accelerometer") && !Shown("SteeringWheel"));
        // Integer division pairs the tracks with maps: tracks 0 and 1 use Level1Map0, and tracks 2
        // and 3 use Level1Map1.
        Assert.Equal("Level1Map" + track / 2, Get<Image>("Map").sprite.name);
        Assert.NotEqual(0f, Get<RectTransform>("AIPointer3").anchoredPosition.x);
        // Checkpoints mark only the next two waypoints, WP1 and WP2.
        Assert.True(Shown("WP1/Checkpoint") && Shown("WP2/Checkpoint") && !Shown("WP3/Checkpoint"));
        var arrow = GameObject.Find("Arrow").transform;
        var ahead = GameObject.Find("WP1").transform.position - arrow.position;
        // Atan2(x, z) gives the heading from +z toward +x; converting to degrees and wrapping with
        // +360 and % 360 matches eulerAngles.y. For example, ahead (-1, 0, 0) gives -90 + 360 =
        // 270. The comparison uses 2 decimal places.
        Assert.Equal((Math.Atan2(ahead.x, ahead.z) * 180 / Math.PI + 360) % 360, arrow.rotation.eulerAngles.y, 2);
        Assert.Contains("Analytics RaceStart level=Level1", Out.ToString());
    }

    [Fact]
    public void WaypointsInOrderCountLapsPlaceAndMarkTheFinish()
    {
        StartRace();
        // Reaching WP2 before WP1 counts for nothing, and the checkpoints stay put.
        Do("move PlayerCar WP2");
        Assert.True(Shown("WP1/Checkpoint") && !Shown("WP3/Checkpoint"));
        Do("move AICar WP1", "move AICar WP2", "move PlayerCar WP1");
        Assert.True(!Shown("WP1/Checkpoint") && Shown("WP2/Checkpoint") && Shown("WP3/Checkpoint"));
        Assert.Equal("2/5", TextOf("Place"));
        Do("move PlayerCar WP2", "move PlayerCar WP3");
        Assert.Equal("1/5", TextOf("Place"));
        Do("move PlayerCar WP4", "move PlayerCar WP5", "move PlayerCar WP0");
        // Crossing WP0 completes the first lap, so the label shows lap 2 of 3.
        Assert.Equal("2/3", TextOf("Laps"));
        DriveLaps(1);
        Do("move PlayerCar WP1", "move PlayerCar WP2", "move PlayerCar WP3");
        Assert.False(Shown("WP0/Finish"));
        // On the last lap, WP0 becomes one of the next two waypoints after WP4, so its Finish
        // marker appears.
        Do("move PlayerCar WP4");
        Assert.True(Shown("WP0/Finish"));
    }

    [Fact]
    public void FinishMultipliesTheScoreByPlaceAndShowsTheEndPanel()
    {
        StartRace();
        DriveLaps(3);
        // Finishing takes control away from the single player car controller.
        Assert.False(UnityEngine.Object.FindObjectsOfType<RCCCarControllerV2>().Single().canControl);
        Assert.Contains("Analytics RaceFinish level=Level1, value=1", Out.ToString());
        // The end screen shows only after 3 seconds of waiting.
        Do("wait 3");
        Assert.True(Shown("EndPanel"));
        Assert.Equal("85", TextOf("Score"));
        Assert.Equal("1/5", TextOf("FinalPlace"));
        // First place on level 1 scores 85, added to the starting 5000 to give 5085.
        Assert.Equal(5085, PlayerProfiler.Score);
        Assert.False(Shown("TutorialPanel"));
        Do("Next");
        Assert.Equal("Level2", Application.loadedLevelName);

        StartRace(level: 3);
        DriveLaps(3);
        Do("wait 3");
        // Finishing level 3 shows the TutorialPanel before Next.
        Assert.True(Shown("TutorialPanel"));
        Do("Next");
        Assert.Equal("Level3", Application.loadedLevelName);
        Do("esc");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void ContinuePanelDoublesTheScoreAfterTheVideoOrKeepsIt()
    {
        StartRace(online: true);
        DriveLaps(3);
        Do("wait 3");
        // When online, the ContinuePanel comes before the EndPanel.
        Assert.True(Shown("ContinuePanel") && !Shown("EndPanel"));
        Do("Video");
        Assert.True(Shown("Watched") && !Shown("Offer"));
        Assert.Contains("Appodeal shows rewarded video", Out.ToString());
        Do("Continue");
        // A fully watched video doubles 85 to 170, and the total becomes 5000 + 170.
        Assert.Equal("170", TextOf("Score"));
        Assert.Equal(5170, PlayerProfiler.Score);

        StartRace(online: true);
        DriveLaps(3);
        Do("wait 3");
        Appodeal.VideoClosedEarly = true;
        Do("Video");
        // A video closed early keeps the Offer, and NoThanks keeps the score at 85.
        Assert.True(Shown("Offer") && !Shown("Watched"));
        Do("NoThanks");
        Assert.True(Shown("EndPanel"));
        Assert.Equal("85", TextOf("Score"));
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsLeaveOrRestart()
    {
        StartRace();
        Do("Pause");
        // Pausing freezes time; both esc and Restart bring timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PausePanel") && !Shown("GamePanel"));
        Assert.Contains("Appodeal shows interstitial", Out.ToString());
        Assert.Contains("Analytics Pause", Out.ToString());
        Do("esc");
        Assert.Equal(1f, Time.timeScale);
        Do("esc", "Restart");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("GamePanel") && !Shown("PausePanel"));
        Do("Pause", "Shop");
        Assert.Equal("Shop", Application.loadedLevelName);
        // The Shop button left the race scene, so a new race is started.
        StartRace();
        Do("Pause", "Menu");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void RespawnReturnsToTheLastWaypointAndTheCameraSwitches()
    {
        StartRace();
        // Jumping from WP1 to WP3 skips WP2, so WP1 is the last waypoint counted; the respawn puts
        // the car there, facing WP2.
        Do("move PlayerCar WP1", "move PlayerCar WP3", "Respawn");
        var car = GameObject.Find("PlayerCar0(Clone)").transform;
        Assert.Equal(GameObject.Find("WP1").transform.position, car.position);
        var ahead = GameObject.Find("WP2").transform.position - car.position;
        Assert.Equal((Math.Atan2(ahead.x, ahead.z) * 180 / Math.PI + 360) % 360, car.rotation.eulerAngles.y, 2);
        Assert.Contains("Analytics Respawn", Out.ToString());

        Do("Camera");
        Assert.True(Get<Camera>("CockpitCamera").enabled && !Get<Camera>("MainCamera").enabled);
        // The arrow's local position follows the camera: (0, 1, 1) in the cockpit and (0, 3, 0)
        // with the main camera.
        Assert.Equal(new Vector3(0, 1, 1), GameObject.Find("Arrow").transform.localPosition);
        Do("Camera");
        Assert.True(!Get<Camera>("CockpitCamera").enabled && Get<Camera>("MainCamera").enabled);
        Assert.Equal(new Vector3(0, 3, 0), GameObject.Find("Arrow").transform.localPosition);
        Assert.Contains("Analytics CameraChanged", Out.ToString());
    }

    [Fact]
    public void APropGetsARigidbodyOnItsFirstCollisionOnly()
    {
        StartRace();
        Do("move PlayerCar Barrel", "move PlayerCar Barrel");
        var bodies = UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "Barrel").ToList();
        // Hitting the barrel twice still leaves a single Rigidbody, with mass 20.
        Assert.Equal(20f, Assert.Single(bodies).mass);
    }
}
