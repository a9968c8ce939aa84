/*
 * Drives one car. Start links the car to the route tracker, the game controller and, for the
 * player's car, the chase camera. Once start is set, each physics step steers and pushes the car.
 * The player steers with the left, right and reset calls, while bots and finished cars steer
 * toward the tracker's target. With the tracker off, the car reports to the controller on reaching
 * lastDir. With it on, progress past lap times the lap length calls finish_collider. Update moves
 * the camera only when camera_mode changes.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class sledge : MonoBehaviour
{
    public GameObject sledge_go;
    public bool start, isBot;
    public float speed, torque, friction, height, local_speed, progress, all_lap_lenght;
    public int lap = 1, leader_position = 1, camera_mode, bonus_gold;
    public Vector3 lastPos, lastDir;
    private int move, shown_camera_mode = -1;
    private bool finished;
    private Rigidbody rb;
    private WaypointProgressTracker tracker;
    private game_controller_script controller;
    private Transform cam;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        tracker = GetComponent<WaypointProgressTracker>();
        tracker.circuit = GameObject.Find("circuit").transform;
        controller = FindObjectOfType<game_controller_script>();
        if (isBot) return;
        cam = GameObject.Find("Main Camera").transform;
        camera_controller chase = cam.GetComponent<camera_controller>();
        chase.car = transform;
        chase.cam_look = transform;
    }

    void FixedUpdate()
    {
        local_speed = rb.velocity.magnitude;
        if (!start) return;
        float turn = move;
        if (isBot || finished)
        {
            if (!tracker.enabled) { rb.velocity = Vector3.zero; return; }
            // Steers by the sine of the angle to the target times 5, clamped, so a target about 12
            // degrees or more to the side gives full lock.
            turn = Mathf.Clamp(Vector3.Dot(transform.right, (tracker.target - transform.position).normalized) * 5, -1, 1);
        }
        transform.Rotate(0, turn * torque / 5 * Time.deltaTime, 0);   // full lock: torque / 5 degrees a second
        rb.AddForce(transform.forward * speed);
        rb.AddForce(-transform.right * Vector3.Dot(rb.velocity, transform.right) * friction * 5 * rb.mass);   // grip against the sideways slide
        if (!tracker.enabled)
        {
            if (!finished && Vector3.Distance(transform.position, lastDir) < 5) controller.location_destination();
            return;
        }
        progress = tracker.progressDistance;
        all_lap_lenght = tracker.length;
        if (!finished && progress >= lap * all_lap_lenght) controller.finish_collider(this, true);
    }

    void Update()
    {
        // shown_camera_mode starts at -1, so the first Update always places the camera; a bot has
        // no camera and returns early.
        if (isBot || camera_mode == shown_camera_mode) return;
        shown_camera_mode = camera_mode;
        cam.GetComponent<camera_controller>().enabled = camera_mode == 0;
        cam.SetParent(camera_mode == 0 ? null : transform);
        if (camera_mode == 0) return;
        cam.localPosition = camera_mode == 1 ? new Vector3(0, height, 0) : new Vector3(0, height + 2, -6);
        cam.localRotation = Quaternion.identity;
    }

    public void left_move() { move = -1; }
    public void right_move() { move = 1; }
    public void reset_move() { move = 0; }
    public void finish() { finished = true; }
    public void set_leader_position(int position) { leader_position = position; }
}
