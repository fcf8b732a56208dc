/*
 * Shows one of three objects, and now and then an extra, on a moving segment, choosing again in
 * Start and whenever the segment's z jumps by more than 10 between frames. Which object shows
 * comes from the shared Steuerung.coinrandom; extras depend on Steuerung.extramodus and
 * Steuerung.mainmenu, and every frame sets the objects' height for the current mode.
 */
using UnityEngine;

public class coinmischen : MonoBehaviour {

	public float pos;

	public GameObject steuerung;
	public GameObject car;
		public GameObject car2;
		public GameObject car3;
	
	public GameObject xcar;
		public GameObject xcar2;
		public GameObject xcar3;
	
	// Use this for initialization
	void Start () {
	
		// Stores the starting z so Update can tell a jump of the segment from smooth motion.
		pos=this.transform.position.z;
		
		zufall();
		
		randomextra(xcar);
		randomextra(xcar2);
		randomextra(xcar3);
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// In any extra mode, randomextra hides every extra on every frame.
		if(Steuerung.extramodus!=0)
		{
			randomextra(xcar);
			randomextra(xcar2);
			randomextra(xcar3);
		}
		
		if(Steuerung.extramodus==3) // wing mode
		{
			// car is moved in world space while car2 and car3 are moved in their parents' local
			// space.
			Vector3 carpos = car.transform.position;
			carpos.y=3.833561f;
			car.transform.position=carpos;
			Vector3 car2pos = car2.transform.localPosition;
			car2pos.y=3.833561f;
			car2.transform.localPosition=car2pos;
			Vector3 car3pos = car3.transform.localPosition;
			car3pos.y=3.833561f;
			car3.transform.localPosition=car3pos;
		}else{
			
			Vector3 carpos = car.transform.position;
			carpos.y=0.6436729f;
			car.transform.position=carpos;
			Vector3 car2pos = car2.transform.localPosition;
			car2pos.y=0.6436729f;
			car2.transform.localPosition=car2pos;
			Vector3 car3pos = car3.transform.localPosition;
			car3pos.y=0.6436729f;
			car3.transform.localPosition=car3pos;
		}
		
		
		// Change in z since the last frame; a jump beyond 10 either way, e.g. 200 to 20 giving
		// 180, triggers a new choice.
		float newpos = pos-this.transform.position.z;
		
		if(newpos<=10&&newpos>=-10)
		{
			//nothing
		}else{
			zufall();
			
			randomextra(xcar);
			randomextra(xcar2);
			randomextra(xcar3);
		}
		pos =this.transform.position.z;
	}
	
	
	void zufall ()
	{
		// 0, 1 and 2 each show one object and hide the other two; any other value hides all three.
		int random = Steuerung.coinrandom;
		
		if(random==0)
		{
			einblenden(car);
			ausblenden(car2);
			ausblenden(car3);
		}else if (random==1)
		{
			einblenden(car2);
			ausblenden(car);
			ausblenden(car3);
		}else if (random==2)
		{
			einblenden(car3);
			ausblenden(car2);
			ausblenden(car);
		}else
		{
			ausblenden(car3);
			ausblenden(car2);
			ausblenden(car);
		}
		
	}
	
	
	void random(GameObject x)
	{
		int rnd = Random.Range(1,21);
		if(rnd>13)
		{
			x.renderer.enabled=true;
			x.collider.enabled=true;
		}else{
			
			x.renderer.enabled=false;
			x.collider.enabled=false;
		}
		
	}
	
	void einblenden(GameObject x)
	{
		x.renderer.enabled=true;
		x.collider.enabled=true;
	}
	
	void ausblenden(GameObject x)
	{
		x.renderer.enabled=false;
		x.collider.enabled=false;
	}
	
	
	void randomextra(GameObject x)
	{
		if(Steuerung.extramodus==0&&Steuerung.mainmenu==0){
		// The int overload of Random.Range excludes its upper bound, so rnd is 1 to 149 and only
		// 149 passes, a 1 in 149 chance for each extra.
		int rnd = Random.Range(1,150);
		if(rnd>148)
		{
			x.renderer.enabled=true;
			x.collider.enabled=true;
		}else{
			
			x.renderer.enabled=false;
			x.collider.enabled=false;
		}
		}else{
			x.renderer.enabled=false;
			x.collider.enabled=false;	
		}
		
	}
	
}
