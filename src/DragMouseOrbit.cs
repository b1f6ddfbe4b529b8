/*
 * Orbits this object around a target transform that setTarget supplies, driven by touch drags and
 * by a two-finger pinch. In each LateUpdate, while a target is set, moved touches add to two
 * angular velocities. Those velocities turn yaw and pitch, and pitch is clamped. A pinch moves the
 * distance within its limits. The object is then placed that far behind the target, facing it.
 * After that, both velocities decay toward zero, so the orbit coasts to a stop.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse drag Orbit with zoom")]
public class DragMouseOrbit : MonoBehaviour {

	private Transform target;
	
	public float distance = 4f;
	public float xSpeed = 2.5f;
	public float ySpeed = 2.5f;
	
	public float yMinLimit = 5f;
	public float yMaxLimit = 80f;
	public float distanceMin = 3f;
	public float distanceMax = 4f;

	public float smoothTime = 2f;
	private float rotationYAxis = 0.0f;
	private float rotationXAxis = 0.0f;
  
  
	private float velocityX = 0.0f;
	private float velocityY = 0.0f;

	void Start () 
	{
		// The angles are read before the fixed pose below is applied, so the orbit starts from the
		// rotation the object had in the scene.
		Vector3 angles = transform.eulerAngles;
		rotationYAxis = angles.y;
		rotationXAxis = angles.x;
	
		// Make the rigid body not change rotation
		if (rigidbody)
		{
			rigidbody.freezeRotation = true;
		} 
		


	
		gameObject.transform.position=new Vector3(-0.2000211f,1.680671f,-7.085715f);
		gameObject.transform.rotation=Quaternion.Euler(new Vector3(13.73f,0f,0f));
	}

	void OnEnable()
	{
	
	}

	void LateUpdate () 
	{

		if (target) 
		{
			leerTouch();
			// Velocity is added every frame, not only while touching, so the decay at the end of
			// LateUpdate gives the orbit its glide.
			rotationYAxis += velocityX;
			rotationXAxis -= velocityY;

			// Pitch is held between yMinLimit and yMaxLimit degrees; for example, 95 becomes 80.
			rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);

			Quaternion toRotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);
			// Zoom in/out with touch
			if (Input.touchCount == 2)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved )
				{
					if (Input.GetTouch(1).phase == TouchPhase.Moved)
					{
					
						
						// d is the current separation of the two fingers; de is their separation
						// one frame earlier, rebuilt from each position minus its deltaPosition.
						Vector3 d = Input.GetTouch(0).position-Input.GetTouch(1).position; 
						Vector3 de = ( Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition); 
			
						// Fingers spreading apart (d longer than de) move the camera closer. The
						// step is fixedDeltaTime*5, so 0.02 gives 0.1 units per frame, kept within
						// distanceMin..distanceMax.
						if (d.magnitude > de.magnitude)
						{
							
							distance = Mathf.Clamp(distance-(Time.fixedDeltaTime*5), distanceMin,distanceMax);
						}
						else 
						{
						
							distance = Mathf.Clamp(distance+(Time.fixedDeltaTime*5), distanceMin,distanceMax);
							
						}
						
					}
				}
			}

			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			// Rotating (0,0,-distance) puts the camera distance units back along its own view
			// direction from the target, so it always looks at the target.
			Vector3 position = toRotation * negDistance + target.position;
			
			transform.rotation = toRotation;
			transform.position = position;
			
			// Each frame keeps (1 - deltaTime*smoothTime) of the velocity; with 0.02 and 2, about
			// 96% remains.
			velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
			velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);

		}
	}
	
	/// <summary>
	/// Only one turn is unwrapped before clamping; for example, -370 becomes -10, which then clamps
	/// to a min of 5.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360F)
		angle += 360F;
		if (angle > 360F)
		angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}

	private void leerTouch()
	{
		foreach(Touch t in Input.touches)
		{
			
			if (t.phase == TouchPhase.Moved)
			{
			
				// The mouse axes are read once per moved touch, so two moving fingers add the same
				// delta twice. Yaw also scales with distance.
				velocityX += xSpeed*Input.GetAxis("Mouse X") * distance * 0.02f;
				velocityY += ySpeed*Input.GetAxis("Mouse Y") * 0.02f;
				
			}
		}
		
		
	}

    public void setTarget(Transform _val)
    {
		target = _val;
    }

    /// <summary>
    /// Setting both limits to _distance pins the zoom, so pinching leaves the distance unchanged.
    /// </summary>
    public void setTarget(Transform _val, float _distance)
    {
		target = _val;
		distance = _distance;
		distanceMin = _distance;
		distanceMax = _distance;
    }


}
