/*
 * Each test starts a level with race, advances frames and checks what the controller shows and
 * stores: UI text, PlayerPrefs, car physics, camera, audio and the interstitial ad. Tests share
 * static state such as PlayerPrefs, Time.timeScale, Input.pressed, SceneManager.loaded and
 * InterstitialAd.shown. This is why a race always starts from its constructor, and why a test that
 * pauses also restores time.
 */
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

// One test a job, through the example's scene and the frame loop.
public class job_tests
{
    /// <summary>
    /// Drops height, so the chase camera can be compared with the car on the ground plane only.
    /// </summary>
    static Vector3 flat(Vector3 v) => new Vector3(v.x, 0, v.z);

    [Fact]
    public void level_start_loads_map_player_car_bots_and_settings()
    {
        PlayerPrefs.DeleteAll();
        // The asserts below trace these values: c_0_s 2 picks Stickers_textures[2], graphics_mode
        // 2 gives quality level 2, mus_volume 50 gives music volume 0.5 and snd_volume 30 gives
        // car sound 0.3.
        foreach (var (key, value) in new[] { ("c_0_c", 4), ("c_0_s", 2), ("c_0_pe", 10), ("c_0_m", 10), ("c_0_lf", 10), ("graphics_mode", 2), ("mus_volume", 50), ("snd_volume", 30) })
            PlayerPrefs.SetInt(key, value);
        var r = new race(0, new_player: false);
        Material m = r.c.material_car[0];
        Assert.Equal(new Color(0.5f, 0, 0), m.GetColor("_BaseColor"));
        Assert.Same(r.c.Stickers_textures[2], m.GetTexture("_MainTex"));
        sledge p = r.player;
        Assert.Equal(GameObject.Find("s_1").transform.position, p.transform.position);
        Assert.Same(m, p.sledge_go.transform.Find("car").Find("Body_LOD0").GetComponent<Renderer>().material);
        Assert.Equal((2160f, 600f, 1.2f), (p.speed, p.torque, p.friction));
        sledge[] bots = r.cars.Where(s => s.isBot).ToArray();
        Assert.Equal(3, bots.Length);
        // 2300 * 160 / 250 = 1472 for the first bot.
        Assert.Equal(2300 * 160 / 250f, bots[0].speed);
        Assert.Same(r.c.material_car[1], bots[0].sledge_go.transform.Find("car").Find("Body_LOD1").GetComponent<Renderer>().material);
        Assert.True(r.c.counter.gameObject.activeSelf);
        Assert.False(r.c.tx_timer.gameObject.activeSelf);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(0.5f, r.c.GetComponentInChildren<AudioSource>().volume);
        Assert.Equal(0.3f, p.GetComponent<AudioSource>().volume);
        // Level 2 shows the timer, which level 0 hid above.
        new race(2);
        Assert.True(GameObject.Find("tx_timer").activeSelf);
    }

    [Fact]
    public void a_car_not_bought_is_replaced_by_car_0()
    {
        // A new player owns only car 0, so asking for car 3 gives car 0's base speed 1800 and mass
        // 160. Compare 2160 above, where the c_0_* keys were set.
        var r = new race(0, car: 3);
        Assert.Equal((1800f, 160f), (r.player.speed, r.player.GetComponent<Rigidbody>().mass));
    }

    [Fact]
    public void first_race_shows_practice_and_pauses_once()
    {
        var r = new race(0, practised: false);
        Assert.True(r.c.practice_window.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // The practice window holds time at 0 until it is dismissed, and a restart must not show
        // it again.
        r.scene.tap("pause_off");
        r.c.restart_level();
        Assert.False(r.c.practice_window.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void countdown_shows_3_2_1_go_with_sounds_and_starts_the_cars()
    {
        var r = new race(0);
        AudioSource sound = r.c.GetComponentInChildren<AudioSource>();
        var seen = new System.Collections.Generic.List<(string, AudioClip, float, bool)>();
        // n counts frames while the counter is visible, so n * host.step is the time. Each text is
        // recorded only when it first appears.
        for (int n = 0; r.c.counter.gameObject.activeSelf; n++)
        {
            host.frame();
            if (r.c.counter.text != "" && (seen.Count == 0 || seen[^1].Item1 != r.c.counter.text))
                seen.Add((r.c.counter.text, sound.clip, n * host.step, r.cars.All(s => s.start)));
        }
        Assert.Equal(new[] { "3", "2", "1", "GO!" }, seen.Select(s => s.Item1));
        Assert.Equal(new[] { r.c.sound_counter_1, r.c.sound_counter_1, r.c.sound_counter_1, r.c.sound_counter_2 }, seen.Select(s => s.Item2));
        // Zipping seen.Skip(1) with seen pairs each entry with the one before, so consecutive
        // numbers must be 1 s apart, within 0.03 s.
        Assert.All(seen.Skip(1).Zip(seen), s => Assert.Equal(1, s.First.Item3 - s.Second.Item3, 0.03f));
        // Only the GO entry sees every car started.
        Assert.Equal(new[] { false, false, false, true }, seen.Select(s => s.Item4));
    }

    [Fact]
    public void music_plays_a_theme_after_the_start_never_the_same_twice_running()
    {
        var r = new race(0);
        AudioSource music = r.c.GetComponentInChildren<AudioSource>();
        // First wait for any theme. Then each of five changes must arrive within 25 s and must be
        // another clip from music_list.
        r.wait_until(() => r.c.music_list.Contains(music.clip));
        for (int i = 0; i < 5; i++)
        {
            AudioClip theme = music.clip;
            r.wait_until(() => music.clip != theme, 25);
            Assert.Contains(music.clip, r.c.music_list);
        }
    }

    [Fact]
    public void race_ranks_by_progress_shows_speed_and_counts_laps()
    {
        // Level 7 is a two-lap race with bots.
        var r = new race(7);
        r.go();
        r.drive(() => r.route_ahead, 10);
        Assert.Equal("Pos: 1/4", r.c.tx_pos.text);
        // Speed text truncates metres per second times 3.6. For example, 20 gives "72 kmph".
        Assert.Equal((int)(r.player.local_speed * 3.6f) + " kmph", r.c.tx_speed.text);
        Assert.True(r.player.local_speed > 15);
        Assert.Equal("Lap: 1/2", r.c.tx1.text);
        r.drive(() => r.route_ahead, 300, () => r.c.tx1.text == "Lap: 2/2");
        Assert.False(r.finished);
        r.drive(() => r.route_ahead, 300, () => r.finished);
        Assert.Equal("YOU WIN!", r.c.tx_win_lose.text);
    }

    [Fact]
    public void locations_move_marker_and_arrow_and_all_reached_wins()
    {
        // Level 2 is a location run, and one marker tagged "del" sits at the first location.
        var r = new race(2);
        r.go();
        Vector3 first = r.location;
        Assert.Equal(first, GameObject.FindGameObjectsWithTag("del").Single().transform.position);
        r.drive(() => r.location, 60, () => !r.location.Equals(first));
        // One more frame lets the point counter catch up after the location moves.
        host.frame();
        Assert.Equal("Point: 1/10", r.c.tx1.text);
        // The newest marker stands at the new location.
        Assert.Equal(r.location, GameObject.FindGameObjectsWithTag("del").Last().transform.position);
        string timer = r.c.tx_timer.text;
        r.drive(() => r.location, 100, () => r.finished);
        // The timer counts down in zero-padded mm:ss.fff, so an ordinal string comparison orders
        // it like time.
        Assert.True(string.CompareOrdinal(r.c.tx_timer.text, timer) < 0);
        Assert.Equal(("YOU WIN!", "Earn money: 1500 G"), (r.c.tx_win_lose.text, r.c.tx_earn_money.text));
    }

    [Fact]
    public void timed_laps_within_the_time_win()
    {
        // Level 15 has timed laps.
        var r = new race(15);
        r.win_race();
        Assert.Equal(("YOU WIN!", "Earn money: 1500 G"), (r.c.tx_win_lose.text, r.c.tx_earn_money.text));
        Assert.NotEqual("00:00.000", r.c.tx_timer.text);
    }

    [Fact]
    public void finish_shows_menu_then_panel_with_the_results()
    {
        var r = new race(0);
        r.win_race();
        Assert.True(r.c.finish_loading.activeInHierarchy);
        Assert.False(r.c.finish_panel.activeSelf);
        // The panel appears between 3.9 s and 4.1 s after the finish.
        r.wait(3.9f);
        Assert.False(r.c.finish_panel.activeSelf);
        r.wait(0.2f);
        Assert.True(r.c.finish_panel.activeInHierarchy);
        Assert.False(r.c.finish_loading.activeSelf);
        Assert.Equal(new[] { "YOU WIN!", "Position: 1/4", "Earn money: 1500 G", "Bonus: 0 G", "Total: 1500 G" },
            new[] { r.c.tx_win_lose, r.c.tx_position, r.c.tx_earn_money, r.c.tx_bonus, r.c.tx_total }.Select(t => t.text));
        // The lap time must be 40 to 49.999 s.
        Assert.Matches(@"^Lap Time: 00:4\d\.\d{3}$", r.c.tx_lap_time.text);
        Assert.Same(r.c.star_sprites[2], r.c.star_result.sprite);
    }

    [Fact]
    public void exit_saves_gold_unlocks_next_level_and_stars()
    {
        var r = new race(0);
        r.win_race();
        r.c.Exit_Game();
        Assert.Equal(0, SceneManager.loaded);
        // Winning level 0 stores 1500 gold, max_l 1, lvs_0 2 and back_sel_level 1, and Exit_Game
        // loads scene 0.
        Assert.Equal((1500, 1, 2, 1), (PlayerPrefs.GetInt("gold"), PlayerPrefs.GetInt("max_l"), PlayerPrefs.GetInt("lvs_0"), PlayerPrefs.GetInt("back_sel_level")));
    }

    [Fact]
    public void steering_turns_while_held_and_straightens_on_release()
    {
        var r = new race(0);
        r.go();
        Vector3 ahead = r.player.transform.forward;
        r.c.right_down();
        r.wait(0.5f);
        // After half a second held right, the heading has turned towards world +x.
        Assert.True(Vector3.Dot(r.player.transform.forward, new Vector3(1, 0, 0)) > 0.3f);
        r.c.right_up();
        Vector3 turned = r.player.transform.forward;
        r.wait(0.5f);
        // Released, the car keeps its heading rather than straightening by itself.
        Assert.Equal(turned, r.player.transform.forward);
        r.c.left_down();
        r.wait(0.5f);
        // Half a second held left brings the heading back to within 0.99 of the start.
        Assert.True(Vector3.Dot(r.player.transform.forward, ahead) > 0.99f);
    }

    [Fact]
    public void back_key_pauses_and_resumes_and_back_to_menu_restores_time()
    {
        var r = new race(0);
        r.go();
        // Input.pressed stands in for the back key and is read on the next frame.
        Input.pressed = KeyCode.Escape;
        host.frame();
        Assert.True(r.c.pause_menu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Vector3 at = r.player.transform.position;
        r.wait(1);
        // With timeScale 0, the car doesn't move over a second of frames.
        Assert.Equal(at, r.player.transform.position);
        Input.pressed = KeyCode.Escape;
        host.frame();
        Assert.False(r.c.pause_menu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        r.c.pause_on();
        // Leaving from the pause menu must set timeScale back to 1, or the menu scene would start
        // frozen.
        r.c.back_to_main_menu();
        Assert.Equal((1f, 0), (Time.timeScale, SceneManager.loaded));
    }

    [Fact]
    public void motion_blur_turns_on_and_off()
    {
        var r = new race(0);
        MotionBlur blur = r.scene.camera.GetComponent<MotionBlur>();
        r.c.motion_blur();
        Assert.True(blur.enabled);
        r.c.motion_blur();
        Assert.False(blur.enabled);
    }

    [Fact]
    public void camera_views_cycle_chase_inside_behind()
    {
        var r = new race(0);
        Transform cam = r.scene.camera.transform;
        camera_controller chase = cam.GetComponent<camera_controller>();
        // The first change seats the camera on the car at height 1.5 and turns the chase script
        // off. The second change moves it behind and above. The third change unparents it and
        // turns chase back on.
        r.c.change_camera();
        host.frame();
        Assert.Equal((r.player.transform, new Vector3(0, 1.5f, 0), false), (cam.parent, cam.localPosition, chase.enabled));
        r.c.change_camera();
        host.frame();
        Assert.Same(r.player.transform, cam.parent);
        Assert.True(cam.localPosition.z < 0 && cam.localPosition.y > 1.5f);
        r.c.change_camera();
        host.frame();
        Assert.Equal((null, true), (cam.parent, chase.enabled));
    }

    [Fact]
    public void restart_replaces_map_cars_markers_and_runs_countdown_again()
    {
        var r = new race(2);
        r.go();
        // Reach one point first, so the restart has progress to clear.
        r.drive(() => r.location, 60, () => r.c.tx1.text == "Point: 1/10");
        sledge old_car = r.player;
        GameObject old_map = GameObject.Find("s_1").transform.parent.gameObject;
        r.c.restart_level();
        host.frame();
        Assert.NotSame(old_car, r.player);
        Assert.NotSame(old_map, GameObject.Find("s_1").transform.parent.gameObject);
        // A restart leaves only the first marker and, on level 2, only the player's car.
        Assert.Single(GameObject.FindGameObjectsWithTag("del"));
        Assert.Single(r.cars);
        // The timer is back at its full 01:40.000, and the new car waits for the countdown.
        Assert.Equal(("Point: 0/10", "01:40.000", false), (r.c.tx1.text, r.c.tx_timer.text, r.player.start));
        Assert.True(r.c.counter.gameObject.activeSelf);
        r.go();
    }

    [Fact]
    public void ad_is_requested_at_start_shown_at_finish_and_loaded_again()
    {
        var r = new race(0);
        // interstitial is private, so it is read by reflection.
        FieldInfo field = typeof(game_controller_script).GetField("interstitial", BindingFlags.NonPublic | BindingFlags.Instance);
        var ad = (InterstitialAd)field.GetValue(r.c);
        Assert.True(ad.IsLoaded());
        int shown = InterstitialAd.shown;
        r.win_race();
        Assert.Equal(shown + 1, InterstitialAd.shown);
        // Closing the ad, or a failed load, destroys it and puts a new, loaded ad in its place.
        Assert.NotSame(ad, ad = (InterstitialAd)field.GetValue(r.c));
        Assert.True(ad.IsLoaded());
        // OnFail is called directly, as the ad's failed-load handler would be.
        r.c.OnFail(ad, System.EventArgs.Empty);
        Assert.NotSame(ad, field.GetValue(r.c));
        Assert.True(((InterstitialAd)field.GetValue(r.c)).IsLoaded());
    }

    [Fact]
    public void chase_camera_follows_behind_the_car_and_widens_with_speed()
    {
        var r = new race(0);
        r.go();
        r.wait(5);
        Transform cam = r.scene.camera.transform, car = r.player.transform;
        Vector3 velocity = car.GetComponent<Rigidbody>().velocity;
        // The camera sits about 5 units behind the car along its velocity, within 1 unit
        // horizontally, and 2.5 above it.
        Assert.True(Vector3.Distance(flat(car.position - velocity.normalized * 5), flat(cam.position)) < 1);
        Assert.Equal(car.position.y + 2.5f, cam.position.y, 0.05f);
        Assert.True(Vector3.Dot(cam.forward, (car.position - cam.position).normalized) > 0.999f);
        // Field of view is 40 + speed * 0.6. For example, 20 m/s gives 52.
        Assert.Equal(40 + velocity.magnitude * 30 * 0.02f, cam.GetComponent<Camera>().fieldOfView, 0.5f);
    }

    [Fact]
    public void arrow_points_at_the_next_location()
    {
        var r = new race(2);
        r.go();
        r.wait(1);
        Transform arrow = r.scene.camera.transform.Find("arrow");
        Assert.True(arrow.gameObject.activeSelf);
        // The arrow's forward axis must face the current location.
        Assert.True(Vector3.Dot(arrow.forward, (r.location - arrow.position).normalized) > 0.999f);
    }
}
