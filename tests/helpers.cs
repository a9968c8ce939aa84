/*
 * Sets up a level through PlayerPrefs, builds its scene and steers the one non-bot car frame by
 * frame, so tests can play a race as a person would. Steering aims at a target each frame until a
 * time budget runs out or a stop condition holds. Test parallelization is turned off, because
 * every race shares PlayerPrefs and the scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A level started as the menu scene leaves it, and a player who drives it.
public class race
{
    public race_scene scene;
    public game_controller_script c;

    /// <summary>
    /// When new_player is false, keys a test wrote earlier survive. When practised is false, no
    /// "practice" key is written.
    /// </summary>
    public race(int level, bool practised = true, int car = 0, bool new_player = true)
    {
        if (new_player) PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("cur_l", level);
        PlayerPrefs.SetInt("cur_c", car);
        if (practised) PlayerPrefs.SetInt("practice", 1);
        // The prefs are written before the scene is built, so the scene starts from them.
        scene = new race_scene();
        c = scene.controller;
        host.frame();
    }

    /// <summary>
    /// The car list is queried again on each read, so after a restart it holds the new objects.
    /// </summary>
    public sledge[] cars => host.scene().Select(g => g.GetComponent<sledge>()).Where(s => s != null).ToArray();
    public sledge player => cars.First(s => !s.isBot);
    public Vector3 route_ahead => player.GetComponent<WaypointProgressTracker>().target;
    public Vector3 location => scene.camera.transform.Find("arrow").GetComponent<arrow_script>().arrow_target;

    // Holds left or right while the target is off to that side, as a player would.
    public void steer_to(Vector3 target)
    {
        Transform car = player.transform;
        Vector3 to = (target - car.position).normalized;
        float side = Vector3.Dot(car.right, to);
        // A target behind the car snaps side to full lock. A target dead behind has side 0,
        // becomes 1 and turns right.
        if (Vector3.Dot(car.forward, to) < 0) side = side < 0 ? -1 : 1;
        // With a dead band of ±0.03, a side of 0.02 falls through to left_up.
        if (side > 0.03f) c.right_down(); else if (side < -0.03f) c.left_down(); else c.left_up();
    }

    public void drive(Func<Vector3> target, float seconds, Func<bool> until = null)
    {
        // The loop runs at most seconds/host.step frames. until is checked before each frame, and
        // a null until never stops it early.
        for (int i = 0; i < seconds / host.step && !(until?.Invoke() ?? false); i++)
        {
            steer_to(target());
            host.frame();
        }
        // Steering is released so later waits don't keep turning.
        c.left_up();
    }

    public void wait(float seconds) => host.run(seconds);

    public void wait_until(Func<bool> done, float seconds = 300)
    {
        for (int i = 0; i < seconds / host.step && !done(); i++) host.frame();
        // If time ran out first, this fails the test.
        Assert.True(done());
    }

    public void go() => wait_until(() => player.start);
    public void win_race() { go(); drive(() => route_ahead, 300, () => finished); }
    public bool finished => c.finish_menu.gameObject.activeSelf;
}
