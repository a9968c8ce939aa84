/*
 * Builds in code the objects the game's scripts look up: the camera with its chase controller and
 * a hidden arrow, and the game controller with its sounds, HUD texts, windows and assets. It also
 * builds sixteen car prefabs and one placeholder map. Cars and map are taken out of the scene as
 * prefabs, and the map is registered in Resources under each map path. The texts and windows lists
 * record what show prints, and tap calls the controller's button methods by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;

// The race scene and its prefabs, built in code as Unity's scene files would hold them; the map is a blank placeholder.
public class race_scene
{
    public const float route_radius = 160;
    /// <summary>
    /// Each name is both a command the example accepts and the name of a public parameterless
    /// method of game_controller_script, which tap invokes by reflection.
    /// </summary>
    public static readonly string[] buttons = { "left_down", "left_up", "right_down", "right_up", "pause_on", "pause_off", "motion_blur", "change_camera", "restart_level", "Exit_Game", "back_to_main_menu" };
    /// <summary>
    /// One mass per car; the array's length sets how many car prefabs are built, indexes 0 to 15.
    /// </summary>
    static readonly int[] car_masses = { 160, 270, 250, 210, 320, 500, 360, 400, 450, 230, 200, 470, 340, 420, 290, 350 };
    public game_controller_script controller;
    public GameObject camera;
    public List<Text> texts = new List<Text>();
    public List<GameObject> windows = new List<GameObject>();

    public race_scene()
    {
        // Clears the previous scene's objects first, so later searches by name or type find only
        // this scene's objects.
        host.reset();
        camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<MotionBlur>().enabled = false;
        camera.AddComponent<camera_controller>();
        child("arrow", camera).AddComponent<arrow_script>().gameObject.SetActive(false);

        var c = controller = new GameObject("game_controller").AddComponent<game_controller_script>();
        child("music", c.gameObject).AddComponent<AudioSource>();
        c.audio_coin = new GameObject("audio_coin");
        c.audio_coin.AddComponent<AudioSource>();
        c.audio_btn_clk = new GameObject("audio_btn_clk");
        c.audio_btn_clk.AddComponent<AudioSource>();
        GameObject hud = new GameObject("hud");
        c.tx1 = text("tx1", hud); c.tx_pos = text("tx_pos", hud); c.tx_speed = text("tx_speed", hud);
        c.tx_timer = text("tx_timer", hud, false); c.counter = text("counter", hud, false);
        // The finish menu starts inactive, so none of its children show until the menu is turned
        // on, not even finish_loading, which is itself active.
        c.finish_menu = window("finish_menu", null, false).AddComponent<Canvas>();
        c.finish_loading = window("finish_loading", c.finish_menu.gameObject, true);
        c.finish_panel = window("finish_panel", c.finish_menu.gameObject, false);
        c.tx_win_lose = text("tx_win_lose", c.finish_panel); c.tx_position = text("tx_position", c.finish_panel);
        c.tx_earn_money = text("tx_earn_money", c.finish_panel); c.tx_bonus = text("tx_bonus", c.finish_panel);
        c.tx_total = text("tx_total", c.finish_panel); c.tx_lap_time = text("tx_lap_time", c.finish_panel);
        c.star_result = child("star_result", c.finish_panel).AddComponent<Image>();
        c.head_win_lose = child("head_win_lose", c.finish_panel).AddComponent<Image>();
        c.dlg_restart = window("dlg_restart", null, false);
        c.pause_menu = window("pause_menu", null, false);
        c.practice_window = window("practice_window", null, false);

        c.music_list = Enumerable.Range(1, 3).Select(i => new AudioClip { name = "theme_" + i, length = 20 }).ToArray();
        c.sound_counter_1 = new AudioClip { name = "counter_1", length = 0.5f };
        c.sound_counter_2 = new AudioClip { name = "counter_2", length = 0.5f };
        c.star_sprites = Enumerable.Range(0, 3).Select(i => new Sprite { name = "stars_" + i }).ToArray();
        c.material_car = Enumerable.Range(0, 6).Select(i => new Material { name = "car_" + i }).ToArray();
        c.Stickers_textures = Enumerable.Range(0, 4).Select(i => new Texture { name = "sticker_" + i }).ToArray();
        c.sledge_original = Enumerable.Range(0, car_masses.Length).Select(car).ToArray();
        c.obj_location = host.prefab(new GameObject("obj_location") { tag = "del" });
        GameObject map = host.prefab(placeholder_map());
        // All twelve keys, m1 to m6 each with its _r variant, point at the same map prefab.
        foreach (string name in new[] { "m1", "m2", "m3", "m4", "m5", "m6" })
        {
            Resources.assets["prefarbs/maps/" + name] = map;
            Resources.assets["prefarbs/maps/" + name + "_r"] = map;
        }
    }

    static GameObject child(string name, GameObject parent)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform);
        return g;
    }

    /// <summary>
    /// Registers the text so show can print it; show leaves out a text that is inactive or holds an
    /// empty string.
    /// </summary>
    Text text(string name, GameObject parent, bool active = true)
    {
        Text t = child(name, parent).AddComponent<Text>();
        t.gameObject.SetActive(active);
        texts.Add(t);
        return t;
    }

    GameObject window(string name, GameObject parent, bool active)
    {
        GameObject g = parent == null ? new GameObject(name) : child(name, parent);
        g.SetActive(active);
        windows.Add(g);
        return g;
    }

    static sledge car(int n)
    {
        var g = new GameObject("car_" + n);
        sledge s = g.AddComponent<sledge>();
        s.sledge_go = g;
        Rigidbody rb = g.AddComponent<Rigidbody>();
        rb.mass = car_masses[n];
        // With the 0.02 s physics step, a drag of 0.5 keeps 99% of the velocity each step.
        rb.drag = 0.5f;
        g.AddComponent<AudioSource>();
        g.AddComponent<WaypointProgressTracker>();
        GameObject body = child("car", g);
        child("Body_LOD0", body).AddComponent<Renderer>();
        child("Body_LOD1", body).AddComponent<Renderer>();
        // Out of the scene, the car's sledge gets no Start or FixedUpdate until a copy is
        // instantiated.
        host.prefab(g);
        return s;
    }

    // A round route; the start grid, two abreast, faces along it; the locations fill a disc beside the start.
    static GameObject placeholder_map()
    {
        var map = new GameObject("map");
        GameObject circuit = child("circuit", map);
        // Waypoints 15 degrees apart, in order, because the tracker follows the circuit's children
        // in order: wp_0 is at (160, 0, 0) and wp_6 at (0, 0, 160).
        for (int i = 0; i < 24; i++)
        {
            float a = i * 2 * System.MathF.PI / 24;
            child("wp_" + i, circuit).transform.position = new Vector3(route_radius * System.MathF.Cos(a), 0, route_radius * System.MathF.Sin(a));
        }
        for (int i = 1; i <= 8; i++)
            child("s_" + i, map).transform.position = new Vector3(route_radius + (i % 2 == 1 ? -3 : 3), 0, -6 - 8 * ((i - 1) / 2));
        for (int i = 1; i <= 51; i++)
        {
            // The radius grows with the square root of i, so the 51 points spread evenly over a
            // disc of radius 60 centred at (90, 0, 40), turning 2.4 radians each step.
            float r = 60 * System.MathF.Sqrt(i / 51f), a = i * 2.4f;
            child("loc_" + i, map).transform.position = new Vector3(90 + r * System.MathF.Cos(a), 0, 40 + r * System.MathF.Sin(a));
        }
        return map;
    }

    // Taps a button as its OnClick would: the game's method, and the window it opens or closes.
    public bool tap(string button)
    {
        // An unknown name returns false without calling anything, and the example then prints
        // unknown command.
        if (!buttons.Contains(button)) return false;
        typeof(game_controller_script).GetMethod(button).Invoke(controller, null);
        if (button == "pause_on") controller.pause_menu.SetActive(true);
        if (button == "pause_off") { controller.pause_menu.SetActive(false); controller.practice_window.SetActive(false); }
        return true;
    }

    /// <summary>
    /// Lists active texts with their content, then active windows in brackets, each in the order
    /// they were built. After a scene load empties the scene, nothing is active, so the result is
    /// an empty string.
    /// </summary>
    public string show() => string.Join(" | ", texts.Where(t => t.gameObject.activeInHierarchy && t.text != "").Select(t => t.gameObject.name + ": " + t.text)
        .Concat(windows.Where(w => w.activeInHierarchy).Select(w => "[" + w.name + "]")));
}
