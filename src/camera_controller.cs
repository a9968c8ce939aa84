using UnityEngine;

public class camera_controller : MonoBehaviour {

	public Transform car;
	public Transform cam_look;
	
	public float distance = 5.0f;							// Distance from camera to the target
  	public float height = 2.5f;								// Height above the car
	public float heightDampening = 5.0f;

	
	public float zoomRatio = 30.0f;
    public float defaultFOV = 40.0f;
	
	void  Start (){
        cam = GetComponent<Camera>();
	}

    private Vector3 carVelocity;
	
	// Only do camera movements after standard Update function has executed
	// The is to make sure the car is already moved 
	void  LateUpdate (){
        // Get the velocity of the car and then move the camera some Units behind it
        float wantedHeight = car.position.y + height;

        float currentHeight = transform.position.y;
        
        // Damp the height
        currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDampening * Time.deltaTime);
        
        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        transform.position = new Vector3(car.position.x + (-carVelocity.normalized.x)*distance, currentHeight, car.position.z + (-carVelocity.normalized.z) * distance);
		
		// Always look at the target
		transform.LookAt(cam_look);
		
	}

    private Camera cam;
    private void FixedUpdate()
    {
        carVelocity = car.GetComponent<Rigidbody>().velocity;
        // Below about 0.32 units/s the direction is unreliable, and a zero vector would normalize
        // to zero and put the camera on the car, so a fixed direction is used instead.
        if (carVelocity.sqrMagnitude < 0.1f)
        {
            carVelocity = Vector3.back;
        }

        float carSpeed = car.GetComponent<Rigidbody>().velocity.magnitude;        

        // Inside FixedUpdate deltaTime is the fixed step: at 20 units/s, ratio 30 and 0.02 s, the
        // view is 40 + 12 = 52 degrees.
        cam.fieldOfView = defaultFOV + carSpeed * zoomRatio * Time.deltaTime;
    }

}
