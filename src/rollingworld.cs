using UnityEngine;

public class rollingworld : MonoBehaviour {
 
 // Inspector Params
 public float slope = 0.5f;
 public float interval = 1;
 float smooth = 0.5f;
 float tNext;
 float dir = 1;
 
 // Link to all materials that should rotate
 public Material[] Mats;
 // Initialize
 void Start () {
 }
 
 // Update is called once per frame
 void Update () {
 
 // Calc when to toggle
 if (Time.time > tNext){
 // The integer Range gives 0 to 4, so the step is 0.5 to 4.5 times interval.
 tNext += interval *(0.5f+Random.Range(0, 5));
 }
 
 // Accelerate or Deaccelerate
 smooth += dir *slope *Time.deltaTime;

 // smooth swings between -3 and 3. From 0.5 at slope 0.5 it reaches 3 after 5 seconds. The clamp
 // trims the overshoot.
 if (smooth >3 || smooth <-3){
 dir =-dir;
 }
 	smooth=Mathf.Clamp(smooth, -3, 3);
 // Define the offset
 Vector2 OffsetValue = Vector2.zero; 
 OffsetValue.y=	-2.0f;
 // Every material's shader must expose _QOffset: x follows smooth and y is fixed at -2.
 OffsetValue.x =  smooth;
 
 
 // Assign the offset to all defined materials
 foreach (Material mat in Mats){
 // Assign the offset
 mat.SetVector("_QOffset",OffsetValue);
 }
 }
}
