/*
 * Spins the object at 160 degrees per second around an axis picked by its exact name; any other
 * name leaves it still.
 */
using UnityEngine;

public class coin : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		
		if(transform.name=="coincoin") transform.Rotate(0,160*Time.deltaTime,0);
		
		if(transform.name=="flugel") transform.Rotate(160*Time.deltaTime,0,0);
		
		if(transform.name=="feder") transform.Rotate(0,0,160*Time.deltaTime);
		
		if(transform.name=="pfeil") transform.Rotate(160*Time.deltaTime,0,0);
	}
}
