using UnityEngine;

public class blaulicht : MonoBehaviour {
	
	public LensFlare flare;
	
	public float rotSpeed = 5.0f;
	public float rotOffset = 5.0f;
	public float maxIntensity = 15;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	float wave = Mathf.Sin(Time.time * rotSpeed + rotOffset * Mathf.Deg2Rad);  
		
		// The sine's negative half clamps to zero, so the flare is dark for half of each cycle.
		flare.brightness = Mathf.Clamp(wave * maxIntensity, 0, maxIntensity);
		
	}
}
