using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class game_controller_script : MonoBehaviour
{
    public Text tx1, tx_speed, tx_pos, tx_timer;
    public float all_lap_lenght;
    public sledge[] sledge_original;
    private sledge[] sledge_copy = new sledge[8];
    private int sledge_copy_count;
    private bool blur_on, b_b;
    public AudioClip[] music_list;
    public AudioClip sound_counter_1, sound_counter_2;
    private AudioSource music_player, sound_coin, btn_click;
    public GameObject audio_coin, audio_btn_clk;
    private int num_theme, old_theme, laps_total, counter_pos;
    public Text counter;
    private float counter_scale = 1;
    private bool start, pre_start, finish, timer_off;
    private float timer;
    private string str;
    private int[] m_cars = { 0, 258, 971, 7532, 635, 28, 3512, 1124, 8974, 1412, 389, 96, 2563, 5714, 411, 157, 680, 7532, 9968, 2312, 5880 };
    private byte[] level_numbers = { 0, 6, 10, 1, 7, 10, 0, 6, 2, 10, 1, 7, 3, 10, 0, 2, 6, 10, 4, 1, 3, 7, 5, 10, 0, 2, 4, 6, 8, 10, 5, 1, 9, 10, 3, 7, 2, 10, 8, 4, 0, 6, 7, 3, 9, 1, 10, 5, 0, 2, 4, 6, 8, 10, 1, 3, 5, 7, 9, 10, 6, 0, 8, 2, 10, 9, 7, 5, 3, 1, 10, 8, 6, 4, 2, 0, 7, 3, 1, 9, 5, 10, 2, 0, 6, 8, 4, 9, 1, 10, 7, 3, 5, 10, 4, 0, 8, 6, 2, 7, 2 };
    private byte[] locations_arr_1 = { 50, 13, 11, 10, 2, 1, 3, 4, 5, 50 };
    private byte[] locations_arr_2 = { 50, 5, 4, 3, 1, 2, 10, 12, 13, 50, 28, 29, 30 };
    private byte[] locations_arr_3 = { 50, 10, 11, 13, 27, 10, 50, 14, 15, 16, 17, 38, 18 };
    private byte[] locations_arr_4 = { 50, 13, 12, 10, 2, 1, 3, 4, 5, 6, 44, 45, 46, 47, 48, 49 };
    private byte[] locations_arr_5 = { 24, 25, 26, 13, 12, 10, 14, 15, 19, 20, 21, 22, 23 };
    private byte[] locations_arr_6 = { 28, 29, 30, 33, 34, 35, 36, 51, 44, 45, 46, 47, 48, 49, 50 };
    private byte[] locations_arr_7 = { 50, 2, 1, 3, 4, 5, 6, 7, 39, 42, 43, 14, 15, 16, 17, 38, 18 };
    private byte[] locations_arr_8 = { 50, 13, 11, 10, 12, 13, 12, 10, 27, 13, 50, 24, 25, 26, 13, 12, 10 };
    private byte[] locations_arr_9 = { 28, 29, 30, 32, 37, 34, 35, 36, 39, 40, 41 };
    private byte[] locations_arr_10 = { 50, 2, 1, 3, 4, 5, 6, 7, 8, 9, 44, 45, 46, 47, 48, 49 };
    private byte[] locations_arr_11 = { 14, 15, 16, 38, 18, 14, 15, 19, 20, 21, 22, 23 };
    private byte[] locations_arr_12 = { 50, 5, 4, 3, 1, 2, 10, 12, 13, 50, 28, 29, 30, 31, 30, 33, 34, 35, 36 };
    private byte[] locations_arr_13 = { 50, 10, 11, 13, 27, 10, 50, 14, 15, 16, 17, 38, 18, 39, 40, 41 };
    private byte[] locations_arr_14 = { 50, 13, 11, 10, 2, 1, 3, 4, 5, 50, 24, 25, 26, 13, 12, 10, 11, 13 };
    private byte[] locations_arr_15 = { 50, 13, 12, 10, 2, 1, 3, 4, 5, 6, 44, 45, 46, 47, 48, 49, 50, 39, 42, 43 };
    private byte[] locations_arr_16 = { 28, 29, 30, 32, 37, 34, 35, 36, 39, 40, 41, 38, 17, 16, 15, 14 };
    private byte[] locations_arr_17 = { 24, 25, 26, 13, 12, 10, 14, 15, 19, 20, 21, 22, 23, 49, 48, 47, 46, 45, 44, 9 };
    private int ahead, behind;
    private byte[] locations_arr;
    private byte[] laps_total_m = { 1, 1, 1, 1, 2, 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 1, 3, 1, 2, 1, 1, 2, 2, 1, 1, 1, 3, 3, 1, 1, 2, 1, 2, 1, 1, 2, 1, 1, 2, 3, 1, 3, 2, 1, 3, 1, 1, 3, 1, 1, 3, 4, 2, 1, 1, 1, 2, 2, 2, 1, 3, 1, 3, 1, 1, 2, 3, 3, 1, 1, 1, 3, 2, 4, 1, 1, 3, 1, 1, 3, 3, 1, 1, 1, 3, 4, 4, 4, 1, 1, 3, 1, 2, 1, 4, 1, 1, 4, 4, 4 };
    private byte[] sledge_copy_count_m = { 4, 4, 1, 2, 1, 1, 1, 4, 2, 1, 1, 4, 4, 1, 2, 1, 2, 1, 4, 4, 2, 1, 2, 1, 4, 1, 4, 2, 4, 1, 1, 2, 4, 1, 2, 1, 4, 1, 6, 6, 1, 4, 2, 6, 4, 1, 1, 2, 1, 4, 4, 1, 6, 1, 1, 6, 6, 1, 4, 1, 4, 1, 2, 2, 1, 1, 4, 1, 1, 2, 1, 4, 1, 6, 1, 4, 4, 2, 1, 4, 6, 1, 1, 2, 2, 1, 4, 6, 1, 1, 6, 2, 1, 1, 6, 2, 1, 4, 4, 2 };
    private byte[] level_mode_m = { 0, 0, 1, 0, 2, 1, 2, 0, 0, 1, 2, 0, 0, 1, 0, 2, 0, 1, 0, 0, 0, 2, 0, 1, 0, 2, 0, 0, 0, 1, 2, 0, 0, 1, 0, 2, 0, 1, 0, 0, 2, 0, 0, 0, 0, 2, 1, 0, 2, 0, 0, 2, 0, 1, 2, 0, 0, 2, 0, 1, 0, 2, 0, 0, 1, 2, 0, 2, 2, 0, 1, 0, 2, 0, 2, 0, 0, 0, 2, 0, 0, 1, 2, 0, 0, 2, 0, 0, 2, 1, 0, 0, 2, 1, 0, 0, 2, 0, 0, 0 };
    private int[] earn_money_m = { 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500, 1500 };
    private int[] timer_arr = { 0, 0, 100000, 0, 395000, 145000, 200000, 0, 0, 195000, 195000, 0, 0, 155000, 0, 145000, 0, 240000, 0, 0, 0, 365000, 0, 225000, 0, 155000, 0, 0, 0, 195000, 425000, 0, 0, 160000, 0, 315000, 0, 215000, 0, 0, 155000, 0, 0, 0, 0, 155000, 175000, 0, 150000, 0, 0, 620000, 0, 190000, 155000, 0, 0, 325000, 0, 225000, 0, 140000, 0, 0, 170000, 370000, 0, 575000, 115000, 0, 140000, 0, 290000, 0, 130000, 0, 0, 0, 140000, 0, 0, 160000, 120000, 0, 0, 760000, 0, 0, 140000, 270000, 0, 0, 385000, 215000, 0, 0, 175000, 0, 0, 0 };
    private Vector4[] car_colors = { new Vector4(0.12f, 0.12f, 0.12f, 1), new Vector4(0.5f, 0.5f, 0.5f, 1), new Vector4(0.85f, 0.85f, 0.85f, 1), new Vector4(0.23f, 0.0f, 0.0f, 1), new Vector4(0.5f, 0.0f, 0.0f, 1), new Vector4(0.87f, 0.0f, 0.0f, 1), new Vector4(1f, 0.27f, 0.0f, 1), new Vector4(0.9f, 0.8f, 0.0f, 1), new Vector4(0.45f, 0.55f, 0.0f, 1), new Vector4(0.34f, 0.43f, 0.34f, 1), new Vector4(0.0f, 0.24f, 0.0f, 1), new Vector4(0.0f, 0.56f, 0.0f, 1), new Vector4(0.0f, 0.9f, 0.0f, 1), new Vector4(0.0f, 0.37f, 0.29f, 1), new Vector4(0.0f, 0.69f, 0.55f, 1), new Vector4(0.0f, 0.54f, 0.82f, 1), new Vector4(0.0f, 0.16f, 0.24f, 1), new Vector4(0.0f, 0.0f, 0.35f, 1), new Vector4(0.0f, 0.0f, 0.63f, 1), new Vector4(0.21f, 0.0f, 0.3f, 1), new Vector4(0.1f, 0.48f, 0.57f, 1) };
    private int[] car_powers = { 1800, 3000, 3000, 2700, 4100, 6100, 4600, 4100, 4000, 4200, 4150, 4200, 4300, 4350, 4500, 4600 };
    private int[] car_manages = { 400, 550, 600, 550, 900, 1100, 1000, 800, 700, 650, 750, 900, 1000, 1150, 1000, 1000 };
    private float[] car_frictions = { 0.8f, 1.3f, 1.4f, 1.6f, 1.8f, 1.8f, 2.0f, 2.0f, 1.8f, 2.1f, 2.5f, 2.3f, 2.8f, 3.1f, 3.5f, 4.0f };
    private float[] bot_frictions = { 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 1.8f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f, 3.5f };
    private int[] bot_powers = { 2300, 2500, 2500, 2500, 2500, 2600, 2600, 2700, 2700, 2700, 2700, 2800, 2800, 2800, 3000, 3000, 3000, 3000, 3000, 3000, 3000, 3000, 3000, 3000, 3200, 3200, 3200, 3300, 3300, 3300, 3300, 3300, 3300, 3300, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3600, 3800, 3800, 3800, 3800, 3800, 3800, 3800, 3800, 3800, 3900, 3900, 3900, 3900, 3900, 3900, 3900, 3900, 3900, 3900, 3900, 3900, 3900, 3900, 3900, 3900, 3900 };
    private int[] car_weights = { 160, 270, 250, 210, 320, 500, 360, 400, 450, 230, 200, 470, 340, 420, 290, 350 };
    private int[,] bot_models = new int[,] { { 0, 0, 0, 1, 0, 1 }, { 0, 1, 0, 0, 1, 0 }, { 0, 0, 1, 0, 1, 1 }, { 0, 1, 1, 0, 0, 1 }, { 0, 0, 1, 1, 1, 0 }, { 0, 1, 2, 0, 0, 1 }, { 0, 2, 0, 1, 1, 0 }, { 0, 1, 1, 2, 1, 2 }, { 0, 1, 2, 2, 2, 0 }, { 0, 3, 2, 0, 1, 0 }, { 0, 4, 0, 1, 2, 0 }, { 0, 5, 1, 2, 1, 1 }, { 0, 4, 2, 3, 1, 2 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 6, 6, 3, 3, 4 }, { 0, 3, 2, 4, 1, 0 }, { 0, 4, 0, 1, 2, 3 }, { 0, 5, 1, 2, 4, 3 }, { 0, 6, 6, 3, 0, 1 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 4, 0, 1, 2, 0 }, { 0, 5, 1, 2, 1, 1 }, { 0, 4, 2, 3, 1, 2 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 5, 6, 3, 3, 4 }, { 0, 3, 2, 4, 1, 0 }, { 0, 4, 0, 1, 2, 3 }, { 0, 5, 1, 2, 4, 3 }, { 0, 5, 6, 3, 0, 1 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 4, 0, 1, 2, 0 }, { 0, 5, 1, 2, 1, 1 }, { 0, 4, 2, 3, 1, 2 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 5, 6, 3, 3, 4 }, { 0, 3, 2, 4, 1, 0 }, { 0, 4, 0, 1, 2, 3 }, { 0, 6, 1, 2, 4, 3 }, { 0, 5, 6, 3, 0, 1 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 4, 0, 1, 2, 0 }, { 0, 5, 1, 2, 1, 1 }, { 0, 4, 2, 3, 1, 2 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 5, 6, 3, 3, 4 }, { 0, 3, 2, 4, 1, 0 }, { 0, 4, 0, 1, 2, 3 }, { 0, 5, 1, 2, 4, 3 }, { 0, 5, 6, 3, 0, 1 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 4, 0, 1, 2, 0 }, { 0, 5, 1, 2, 1, 1 }, { 0, 4, 2, 3, 1, 2 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 5, 6, 3, 3, 4 }, { 0, 3, 2, 4, 1, 0 }, { 0, 4, 0, 1, 2, 3 }, { 0, 5, 1, 2, 4, 3 }, { 0, 5, 6, 3, 0, 1 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 4, 0, 1, 2, 0 }, { 0, 5, 1, 2, 1, 1 }, { 0, 4, 2, 3, 1, 2 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 5, 6, 3, 3, 4 }, { 0, 3, 2, 4, 1, 0 }, { 0, 4, 0, 1, 2, 3 }, { 0, 5, 1, 2, 4, 3 }, { 0, 5, 6, 3, 0, 1 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 }, { 0, 4, 0, 1, 2, 0 }, { 0, 6, 1, 2, 1, 1 }, { 0, 4, 2, 3, 1, 2 }, { 0, 3, 2, 4, 2, 3 }, { 0, 4, 0, 1, 3, 2 }, { 0, 5, 1, 2, 4, 3 } };
    public GameObject dlg_restart, finish_panel, finish_loading, pause_menu, practice_window;
    public Canvas finish_menu;
    private bool finish_timer_on;
    private int finish_timer;
    private int time_delta, game_time, time_milis, time_seconds, time_minutes, tmp_pos_1, game_mode, current_level, current_location;
    public GameObject obj_location;
    public Text tx_win_lose, tx_position, tx_earn_money, tx_bonus, tx_total, tx_lap_time;
    public Image star_result, head_win_lose;
    public Sprite[] star_sprites;
    private GameObject simple_obj_loc, m_camera, current_map;
    public Material[] material_car;
    private arrow_script arrow;
    private bool cars_started;
    private InterstitialAd interstitial;
    private int earn_money, star_count_result;
    private bool win, game_pause;
    public Texture[] Stickers_textures;

    #region Start/Update/FixUpdate
    //---------------------------------------------------------------------------------------------

    void Start()
    {
        RequestInterstitial();
        sound_coin = audio_coin.GetComponent<AudioSource>();
        btn_click = audio_btn_clk.GetComponent<AudioSource>();
        game_time = 0;
        current_level = PlayerPrefs.GetInt("cur_l");
        m_camera = GameObject.Find("Main Camera");
        music_player = GetComponentInChildren<AudioSource>();
        old_theme = Random.Range(0, music_list.Length);
        arrow = GameObject.Find("Main Camera").transform.Find("arrow").GetComponent<arrow_script>();
        time_delta = timer_arr[current_level];
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("graphics_mode"));
        music_player.volume = PlayerPrefs.GetInt("mus_volume") / 100.0f;
        sound_coin.volume = PlayerPrefs.GetInt("snd_volume") / 100.0f;
        btn_click.volume = PlayerPrefs.GetInt("snd_volume") / 100.0f;
        load_level();
        if (sledge_copy_count > 1)
            for (int i = 0; i < sledge_copy_count; i++)
                sledge_copy[i].leader_position = i + 1;
        counter.gameObject.SetActive(true);
        if (game_mode > 0) tx_timer.gameObject.SetActive(true);
        if (PlayerPrefs.GetInt("practice") == 0) { practice_window.SetActive(true); pause_on(); PlayerPrefs.SetInt("practice", 1); }
    }

    void FixedUpdate()
    {
        if (!music_player.isPlaying && start) play_music();
        if (finish_timer_on)
        {
            finish_timer += (int)(Time.deltaTime * 1000);
            if (finish_timer > 4000)
            {
                finish_loading.SetActive(false); finish_panel.SetActive(true);
                finish_timer_on = false; finish_timer = 0;
            }
        }
        if (game_mode == 0)
        {
            if (sledge_copy_count > 1)
            {
                for (int i = 0; i < sledge_copy_count; i++)
                {
                    for (int j = 0; j < sledge_copy_count - 1; j++)
                    {
                        for (int f = 0; f < sledge_copy_count; f++)
                        {
                            if (sledge_copy[f].leader_position == j + 1) ahead = f;
                            if (sledge_copy[f].leader_position == j + 2) behind = f;
                        }
                        if (sledge_copy[ahead].progress < sledge_copy[behind].progress)
                        {
                            int tmp_pos = sledge_copy[ahead].leader_position;
                            sledge_copy[ahead].set_leader_position(sledge_copy[behind].leader_position);
                            sledge_copy[behind].set_leader_position(tmp_pos);
                        }
                    }
                }
            }
            tx1.text = "Lap: " + sledge_copy[0].lap.ToString() + "/" + laps_total.ToString();
            tx_pos.text = "Pos: " + sledge_copy[0].leader_position.ToString() + "/" + sledge_copy_count;
        }
        if (game_mode == 1)
        {
            tx1.text = "Point: " + current_location + "/" + locations_arr.Length.ToString();
            if (pre_start & !finish & !timer_off)
            {
                time_delta -= (int)(Time.deltaTime * 1000);
            }
            if ((time_delta <= 0) && !finish)
            {
                time_delta = 0;
                timer_off = true;
                finish_collider(sledge_copy[0], false);
                finish = true;
            }
            time_milis = time_delta % 1000;
            time_seconds = (time_delta / 1000) % 60;
            time_minutes = ((time_delta / 1000) / 60) % 60;
            tx_timer.text = time_minutes.ToString("00") + ":" + time_seconds.ToString("00") + "." + time_milis.ToString("000");
            if (time_delta < 10000)
            {
                tx_timer.color = new Vector4(1, 1f - (time_milis / 1000f), 1f - (time_milis / 1000f), 1);
                tx_timer.transform.localScale = new Vector2(1.0f + (time_milis / 2000f), 1.0f + (time_milis / 2000f));
            }
            else
            {
                tx_timer.color = new Vector4(1, 1, 1, 1);
            }
        }
        if (game_mode == 2)
        {
            tx1.text = "Lap: " + sledge_copy[0].lap.ToString() + "/" + laps_total.ToString();
            tx_pos.text = "Pos: " + sledge_copy[0].leader_position.ToString() + "/" + sledge_copy_count;
            if (pre_start & !finish & !timer_off)
            {
                time_delta -= (int)(Time.deltaTime * 1000);
            }
            if ((time_delta <= 0) && !finish)
            {
                time_delta = 0;
                timer_off = true;
                finish_collider(sledge_copy[0], false);
            }
            time_milis = time_delta % 1000;
            time_seconds = (time_delta / 1000) % 60;
            time_minutes = ((time_delta / 1000) / 60) % 60;
            tx_timer.text = time_minutes.ToString("00") + ":" + time_seconds.ToString("00") + "." + time_milis.ToString("000");
            if (time_delta < 10000)
            {
                tx_timer.color = new Vector4(1, 1f - (time_milis / 1000f), 1f - (time_milis / 1000f), 1);
                tx_timer.transform.localScale = new Vector2(1.0f + (time_milis / 2000f), 1.0f + (time_milis / 2000f));
            }
            else
            {
                tx_timer.color = new Vector4(1, 1, 1, 1);
            }
        }

        if (pre_start & !finish & !timer_off)
        {
            game_time += (int)(Time.deltaTime * 1000);
        }

        tx_speed.text = ((int)(sledge_copy[0].local_speed * 3.6f)).ToString() + " kmph";

        if (!start)
        {
            switch (counter_pos)
            {
                case 0: str = string.Empty; break;
                case 1: str = "3"; break;
                case 2: str = "2"; break;
                case 3: str = "1"; break;
                case 4: str = "GO!"; break;
                case 5: { str = string.Empty; counter.gameObject.SetActive(false); start = true; } break;
                case 6: start = true; break;
            }
            if (counter_pos == 5) start = true;
            if ((counter_pos == 4) && (!cars_started))
            {
                cars_started = true;
                pre_start = true;
                for (int i = 0; i < sledge_copy_count; i++)
                {
                    sledge_copy[i].transform.position += new Vector3(0, 0.05f, 0);
                }
                for (int i = 0; i < sledge_copy_count; i++)
                {
                    sledge_copy[i].start = true;
                }
            }
            if (counter_pos < 6)
                timer += Time.deltaTime;
            else
                timer = 1;
            if (timer > 1.0f)
            {
                timer = 0.0f;
                counter_pos++;
                if (counter_pos > 4) counter.gameObject.SetActive(false);
                if (counter_pos < 4) { music_player.clip = sound_counter_1; music_player.Play(); }
                if (counter_pos == 4) { music_player.clip = sound_counter_2; music_player.Play(); }
            }
            counter_scale = 1.0f + timer;
            counter.text = str;
            counter.transform.localScale = new Vector3(counter_scale, counter_scale, counter_scale);
            counter.color = new Vector4(1, 0.95f, 0.5f, 1.0f - timer);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!game_pause) { game_pause = true; pause_on(); pause_menu.SetActive(true); }
            else { game_pause = false; pause_off(); pause_menu.SetActive(false); }
        }
    }

    //---------------------------------------------------------------------------------------------
    #endregion
    #region Methods
    //---------------------------------------------------------------------------------------------

    public void location_destination()
    {
        current_location++;
        if (current_location >= locations_arr.Length)
        {
            sledge_copy[0].finish();
            finish_menu.gameObject.SetActive(true);
            ShowAd();
            finish_timer_on = true;
            dialog_finish();
            timer_off = true;
        }
        else
        {
            simple_obj_loc = Instantiate(obj_location);
            simple_obj_loc.transform.position = GameObject.Find("loc_" + locations_arr[current_location]).transform.position;
            arrow.arrow_target = GameObject.Find("loc_" + locations_arr[current_location]).transform.position;
            sledge_copy[0].lastPos = GameObject.Find("loc_" + locations_arr[current_location - 1]).transform.position;
            sledge_copy[0].lastDir = GameObject.Find("loc_" + locations_arr[current_location]).transform.position;
        }
    }

    public void finish_collider(sledge catch_sledge, bool circle_road)
    {
        if (circle_road)
        {
            all_lap_lenght = sledge_copy[0].all_lap_lenght;
            if ((catch_sledge.progress * 100 / 95) > catch_sledge.lap * catch_sledge.all_lap_lenght)
            {
                if (catch_sledge.lap >= laps_total)
                {
                    catch_sledge.finish();
                    if (!catch_sledge.isBot)
                    {
                        finish_menu.gameObject.SetActive(true);
                        ShowAd();
                        finish_timer_on = true;
                        finish = true;
                        dialog_finish();
                    }
                }
                else
                    catch_sledge.lap++;
            }
        }
        else
        {
            catch_sledge.finish();
            if (!catch_sledge.isBot)
            {
                finish_menu.gameObject.SetActive(true);
                ShowAd();
                finish_timer_on = true;
                finish = true;
                dialog_finish();
            }
        }
    }

    private void dialog_finish()
    {
        if (game_mode == 0)
        {
            if (sledge_copy_count > 2)
            {
                if (sledge_copy[0].leader_position < 3)
                {
                    tx_win_lose.text = "YOU WIN!";
                    head_win_lose.color = new Vector4(0f, 0.85f, 0.64f, 1f);
                    if (sledge_copy[0].leader_position == 1)
                    {
                        earn_money = earn_money_m[current_level];
                        star_count_result = 2;
                    }
                    if (sledge_copy[0].leader_position == 2)
                    {
                        earn_money = earn_money_m[current_level] / 2;
                        star_count_result = 1;
                    }
                    win = true;
                }
                else
                {
                    tx_win_lose.text = "YOU LOSE!";
                    head_win_lose.color = Color.red;
                    earn_money = 0;
                    star_count_result = 0;
                    win = false;
                }
            }
            else
            {
                if (sledge_copy[0].leader_position == 1)
                {
                    tx_win_lose.text = "YOU WIN!";
                    head_win_lose.color = new Vector4(0f, 0.85f, 0.64f, 1f);
                    earn_money = earn_money_m[current_level];
                    star_count_result = 2;
                    win = true;
                }
                else
                {
                    earn_money = 0;
                    tx_win_lose.text = "YOU LOSE!";
                    head_win_lose.color = Color.red;
                    star_count_result = 0;
                    win = false;
                }
            }
        }
        if ((game_mode > 0))
        {
            if (time_delta > 0)
            {
                tx_win_lose.text = "YOU WIN!";
                head_win_lose.color = new Vector4(0f, 0.85f, 0.64f, 1f);
                if (sledge_copy[0].leader_position == 1) earn_money = earn_money_m[current_level];
                else earn_money = 0;
                star_count_result = 2;
                win = true;
            }
            else
            {
                tx_win_lose.text = "YOU LOSE!";
                head_win_lose.color = Color.red;
                earn_money = 0;
                star_count_result = 0;
                win = false;
            }
        }
        tx_position.text = "Position: " + sledge_copy[0].leader_position + "/" + sledge_copy_count;
        tx_earn_money.text = "Earn money: " + earn_money + " G";
        tx_bonus.text = "Bonus: " + sledge_copy[0].bonus_gold + " G";
        tx_total.text = "Total: " + (earn_money + sledge_copy[0].bonus_gold) + " G";
        int ms = game_time % 1000;
        int s = (game_time / 1000) % 60;
        int m = ((game_time / 1000) / 60) % 60;
        tx_lap_time.text = "Lap Time: " + m.ToString("00") + ":" + s.ToString("00") + "." + ms.ToString("000");
        star_result.sprite = star_sprites[star_count_result];
    }

    public void Exit_Game()
    {
        if (win)
        {
            if (current_level == PlayerPrefs.GetInt("max_l"))
                PlayerPrefs.SetInt("max_l", (current_level + 1));
            if (PlayerPrefs.GetInt("lvs_" + current_level) == 0) 
                set_gold(get_gold() + earn_money + sledge_copy[0].bonus_gold);
            if (PlayerPrefs.GetInt("lvs_" + current_level) == 1) 
                set_gold(get_gold() + earn_money + sledge_copy[0].bonus_gold - earn_money_m[current_level] / 2);
            if (PlayerPrefs.GetInt("lvs_" + current_level) == 2) 
                set_gold(get_gold() + earn_money + sledge_copy[0].bonus_gold - earn_money_m[current_level]);
            if (current_level == 0) PlayerPrefs.SetInt("notification", 1);
        }
        else
        {
            if (PlayerPrefs.GetInt("lvs_" + current_level) == 0) 
                set_gold(get_gold() + sledge_copy[0].bonus_gold);
            if (PlayerPrefs.GetInt("lvs_" + current_level) == 1) 
                set_gold(get_gold() + sledge_copy[0].bonus_gold - earn_money_m[current_level] / 2);
            if (PlayerPrefs.GetInt("lvs_" + current_level) == 2) 
                set_gold(get_gold() + sledge_copy[0].bonus_gold - earn_money_m[current_level]);
        }
        PlayerPrefs.SetInt("lvs_" + current_level, star_count_result);
        PlayerPrefs.SetInt("back_sel_level", 1);
        SceneManager.LoadScene(0);
    }

    public void left_down()
    {
        sledge_copy[0].left_move();
    }
    public void left_up()
    {
        sledge_copy[0].reset_move();
    }
    public void right_down()
    {
        sledge_copy[0].right_move();
    }
    public void right_up()
    {
        sledge_copy[0].reset_move();
    }

    private void play_music()
    {
        num_theme = Random.Range(0, music_list.Length);
        while (old_theme == num_theme) num_theme = Random.Range(0, music_list.Length);
        music_player.clip = music_list[num_theme];
        music_player.Play();
        old_theme = num_theme;
    }

    public void motion_blur()
    {
        MotionBlur blur = GameObject.Find("Main Camera").GetComponent<MotionBlur>();
        if (blur_on)
        {
            blur_on = false;
            blur.enabled = false;
        }
        else
        {
            blur_on = true;
            blur.enabled = true;
        }
    }

    public void change_camera()
    {
        if (sledge_copy[0].camera_mode < 2) sledge_copy[0].camera_mode++;
        else sledge_copy[0].camera_mode = 0;
    }

    private void load_level()
    {
        laps_total = laps_total_m[current_level];
        game_mode = level_mode_m[current_level];
        sledge_copy_count = sledge_copy_count_m[current_level];
        load_map();
        load_cars();
    }

    private void load_map()
    {
        string str_tmp = string.Empty;
        if (level_numbers[current_level] == 0) str_tmp = "m1";
        if (level_numbers[current_level] == 1) str_tmp = "m1_r";
        if (level_numbers[current_level] == 2) str_tmp = "m2";
        if (level_numbers[current_level] == 3) str_tmp = "m2_r";
        if (level_numbers[current_level] == 4) str_tmp = "m3";
        if (level_numbers[current_level] == 5) str_tmp = "m3_r";
        if (level_numbers[current_level] == 6) str_tmp = "m4";
        if (level_numbers[current_level] == 7) str_tmp = "m4_r";
        if (level_numbers[current_level] == 8) str_tmp = "m5";
        if (level_numbers[current_level] == 9) str_tmp = "m5_r";
        if (level_numbers[current_level] == 10) str_tmp = "m6";
        current_map = Instantiate(Resources.Load("prefarbs/maps/" + str_tmp)) as GameObject;

        if (current_level == 2) locations_arr = locations_arr_1;
        if (current_level == 5) locations_arr = locations_arr_2;
        if (current_level == 9) locations_arr = locations_arr_3;
        if (current_level == 13) locations_arr = locations_arr_4;
        if (current_level == 17) locations_arr = locations_arr_5;
        if (current_level == 23) locations_arr = locations_arr_6;
        if (current_level == 29) locations_arr = locations_arr_7;
        if (current_level == 33) locations_arr = locations_arr_8;
        if (current_level == 37) locations_arr = locations_arr_9;
        if (current_level == 46) locations_arr = locations_arr_10;
        if (current_level == 53) locations_arr = locations_arr_11;
        if (current_level == 59) locations_arr = locations_arr_12;
        if (current_level == 64) locations_arr = locations_arr_13;
        if (current_level == 70) locations_arr = locations_arr_14;
        if (current_level == 81) locations_arr = locations_arr_15;
        if (current_level == 89) locations_arr = locations_arr_16;
        if (current_level == 93) locations_arr = locations_arr_17;
    }

    private void load_cars()
    {
        //Main car
        int cur_car = PlayerPrefs.GetInt("cur_c");
        material_car[0].SetColor("_BaseColor", car_colors[PlayerPrefs.GetInt("c_" + cur_car + "_c")]);
        material_car[0].SetTexture("_MainTex", Stickers_textures[PlayerPrefs.GetInt("c_" + cur_car + "_s")]);
        if (PlayerPrefs.GetInt("s_m_" + cur_car) != m_cars[cur_car]) { cur_car = 0; }
        sledge_copy[0] = Instantiate(sledge_original[cur_car]);
        sledge_copy[0].transform.SetPositionAndRotation(GameObject.Find("s_1").transform.position, GameObject.Find("s_1").transform.rotation);
        sledge_copy[0].isBot = false;
        if (cur_car == 5)
            sledge_copy[0].height = 2;
        else
            sledge_copy[0].height = 1.5f;
        sledge_copy[0].sledge_go.transform.Find("car").gameObject.transform.Find("Body_LOD0").gameObject.GetComponentInChildren<Renderer>().material = material_car[0];
        sledge_copy[0].sledge_go.transform.Find("car").gameObject.transform.Find("Body_LOD1").gameObject.GetComponentInChildren<Renderer>().material = material_car[0];
        sledge_copy[0].speed = car_powers[cur_car] + car_powers[cur_car] / 5 * (PlayerPrefs.GetInt("c_" + cur_car + "_pe") / 10.0f);
        sledge_copy[0].torque = car_manages[cur_car] + car_manages[cur_car] / 2 * (PlayerPrefs.GetInt("c_" + cur_car + "_m") / 10.0f);
        sledge_copy[0].friction = car_frictions[cur_car] + (car_frictions[cur_car] / 2) * (PlayerPrefs.GetInt("c_" + cur_car + "_lf") / 10.0f);
        AudioSource player = sledge_copy[0].GetComponent<AudioSource>();
        player.volume = PlayerPrefs.GetInt("snd_volume") / 100.0f;
        //Bot cars
        for (int i = 1; i < sledge_copy_count; i++)
        {
            sledge_copy[i] = Instantiate(sledge_original[bot_models[current_level, i]]);
            if (sledge_copy_count == 2)
                sledge_copy[i].transform.SetPositionAndRotation(GameObject.Find("s_8").transform.position, GameObject.Find("s_8").transform.rotation);
            else
                sledge_copy[i].transform.SetPositionAndRotation(GameObject.Find("s_" + (i + 1)).transform.position, GameObject.Find("s_" + (i + 1)).transform.rotation);
            sledge_copy[i].isBot = true;
            sledge_copy[i].sledge_go.transform.Find("car").gameObject.transform.Find("Body_LOD0").gameObject.GetComponentInChildren<Renderer>().material = material_car[i];
            sledge_copy[i].sledge_go.transform.Find("car").gameObject.transform.Find("Body_LOD1").gameObject.GetComponentInChildren<Renderer>().material = material_car[i];
            sledge_copy[i].speed = bot_powers[current_level] * (car_weights[bot_models[current_level, i]] / 250.0f);
            if (bot_models[current_level, i] == 5) sledge_copy[i].friction = bot_frictions[current_level] * 2;
            else sledge_copy[i].friction = bot_frictions[current_level];
            if (bot_models[current_level, i] == 5) sledge_copy[i].torque = 3000;
            else sledge_copy[i].torque = 1200;
            player = sledge_copy[i].GetComponent<AudioSource>();
            player.volume = PlayerPrefs.GetInt("snd_volume") / 100.0f;
        }
        if (game_mode == 1)
        {
            simple_obj_loc = Instantiate(obj_location);
            simple_obj_loc.transform.position = GameObject.Find("loc_" + locations_arr[0]).transform.position;
            arrow.arrow_target = GameObject.Find("loc_" + locations_arr[0]).transform.position;
            arrow.gameObject.SetActive(true);
            sledge_copy[0].lastPos = GameObject.Find("s_1").transform.position;
            sledge_copy[0].lastDir = GameObject.Find("loc_" + locations_arr[0]).transform.position;
            sledge_copy[0].GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().enabled = false;
        }
    }

    private void set_gold(int gold)
    {
        PlayerPrefs.SetInt("gold", gold);
        PlayerPrefs.SetInt("s_g", (500000 + (gold / 10) + ((int)(Mathf.Sin((float)gold / 1000) * 490000))));
    }

    private int get_gold()
    {
        if (((int)PlayerPrefs.GetInt("s_g") - ((int)500000 + ((int)PlayerPrefs.GetInt("gold") / 10) + ((int)(Mathf.Sin((float)PlayerPrefs.GetInt("gold") / 1000) * 490000)))) == 0)
        {
            return PlayerPrefs.GetInt("gold");
        }
        else
        {
            Debug.Log("wrong encoding gold");
            set_gold(0);
            return 0;
        }
    }

    public void restart_level()
    {
        if (current_map != null) Destroy(current_map.gameObject);
        if (simple_obj_loc != null) Destroy(simple_obj_loc);
        for (int i = 0; i < sledge_copy_count; i++)
        {
            m_camera.transform.SetParent(null);
            if (sledge_copy[i] != null) Destroy(sledge_copy[i].gameObject);
        }
        GameObject[] del_gameObjects = GameObject.FindGameObjectsWithTag("del");
        for (int i = 0; i < del_gameObjects.Length; i++)
        {
            if (del_gameObjects[i] != null) Destroy(del_gameObjects[i]);
        }
        Resources.UnloadUnusedAssets();
        dlg_restart.SetActive(false);
        finish_menu.gameObject.SetActive(false);
        blur_on = false; b_b = false; counter_scale = 1; counter_pos = 0;
        start = false; pre_start = false; finish = false; timer_off = false;
        timer = 0.0f; current_location = 0; tmp_pos_1 = 0; time_delta = 0; game_time = 0;
        time_milis = 0; time_seconds = 0; time_minutes = 0; cars_started = false;
        interstitial.Destroy();
        Start();
    }

    private void RequestInterstitial()
    {
#if UNITY_ANDROID
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
#else
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
#endif

        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdLoaded += OnAdLoaded;
        interstitial.OnAdClosed += OnAdClosed;
        interstitial.OnAdFailedToLoad += OnFail;

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }


    private void ShowAd()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void OnAdLoaded(object sender, System.EventArgs args)
    {
    }

    public void OnAdClosed(object sender, System.EventArgs args)
    {
        interstitial.Destroy();
        RequestInterstitial();
    }

    public void OnFail(object sender, System.EventArgs args)
    {
        interstitial.Destroy();
        interstitial = null;
        RequestInterstitial();
    }

    public void pause_on()
    {
        game_pause = true;
        Time.timeScale = 0f;
    }

    public void pause_off()
    {
        game_pause = false;
        Time.timeScale = 1f;
    }

    public void back_to_main_menu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }

    //---------------------------------------------------------------------------------------------
    #endregion
}
