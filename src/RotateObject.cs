using UnityEngine;

public class RotateObject : MonoBehaviour
{
	public float _fSpeed = -25.0f;
	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
		// Spins about the local up axis; the negative default turns it the other way at 25 degrees
		// per second.
		transform.Rotate(Vector3.up * _fSpeed * Time.deltaTime);
	}
}
