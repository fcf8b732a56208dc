/*
 * Places sixteen objects in four rows, a to d, on one of three lane x positions each, choosing
 * again in Start and whenever the object's z jumps by more than 10 between frames. In each row the
 * 2 and 2x objects form a pair of which only one is active.
 */
using UnityEngine;

public class mischen : MonoBehaviour {
	
	public float pos;
	
	public GameObject a1;
	public GameObject a2;
	public GameObject a2x;
	public GameObject a3;
	public GameObject b1;
	public GameObject b2;
	public GameObject b2x;
	public GameObject b3;
	public GameObject c1;
	public GameObject c2;
	public GameObject c2x;
	public GameObject c3;
	public GameObject d1;
	public GameObject d2;
	public GameObject d2x;
	public GameObject d3;
	
	// Use this for initialization
	void Start () {
		
	pos=this.transform.position.z;
		
		random();
		
	}
	
	
	// Update is called once per frame
	void Update () {
		float newpos = pos-this.transform.position.z;
		
		if(newpos<=10&&newpos>=-10)
		{
			//nothing
		}else{
			random();
		}
		pos =this.transform.position.z;
	}
	
	
	void random()
	{
		setx(a1,rnd());
		setx(a2,rnd());
		
		setx(a2x,rnd());
		// Called after both members get an x, so whichever stays active already has a lane.
		nureins(a2,a2x);
		
		
		setx(a3,rnd());
		
		setx(b1,rnd());
		setx(b2,rnd());
		
		setx(b2x,rnd());
		nureins(b2,b2x);
		
		setx(b3,rnd());
		
		setx(c1,rnd());
		setx(c2,rnd());
		
		setx(c2x,rnd());
		nureins(c2,c2x);
		
		setx(c3,rnd());
		
		setx(d1,rnd());
		setx(d2,rnd());
		
		setx(d2x,rnd());
		nureins(d2,d2x);
		
		setx(d3,rnd());
	
	
	
	}
	
	
	void setx(GameObject g, float x)
	{
		Vector3 lpos = g.transform.localPosition;
		lpos.x=x;
		g.transform.localPosition=lpos;
	}
	
	
	void nureins(GameObject a, GameObject b)
	{
		// Random.Range(0,2) returns 0 or 1, so each member of the pair is shown half the time.
		int rnd = Random.Range(0,2);
		
		if(rnd==1)
		{
		a.renderer.enabled=false;
		a.collider.enabled=false;
		
		a.SetActiveRecursively(false);
		
		b.renderer.enabled=true;
		b.collider.enabled=true;
		
		b.SetActiveRecursively(true);
		}else{
			
			a.renderer.enabled=true;
		a.collider.enabled=true;
		
		a.SetActiveRecursively(true);
		
		b.renderer.enabled=false;
		b.collider.enabled=false;
			
			b.SetActiveRecursively(false);
		}
		
	}
	
	float rnd()
	{
		float x=0;
		// Each of the three lane values is equally likely; the 0 default is never returned since
		// rnd is always 0, 1 or 2.
		int rnd = Random.Range(0,3);
		
		if(rnd==0)
		{
			x=-3.15f;
		}
		if(rnd==1)
		{
			x=-0.28f;
		}
		if(rnd==2)
		{
			x=2.79f;
		}
		
		return x;
	}
	
}
