using UnityEngine;

public class RotateMe : MonoBehaviour {


    public float xSpeed;
    public float ySpeed;
    public float zSpeed;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Speeds are degrees per frame rather than per second, so the rotation rate follows the
        // frame rate.
        gameObject.transform.Rotate(xSpeed, ySpeed, zSpeed );
	}
}
