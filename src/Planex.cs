/*
 * Builds three scrolling strips of tiles by cloning scene templates for road, landscape and
 * oncoming traffic. Start lays the clones end to end along z and removes the templates, Update
 * advances each strip every frame, and Tempo sets their speeds; both need the Tiles objects that
 * Start creates.
 */
using UnityEngine;

[System.Serializable]
public class Planex : MonoBehaviour {

	public Transform model3d_strasse; 
	public Transform model3d_landschaft;
	public Transform model3d_gegenverkehr;
	
	public GameObject car;
	public GameObject car2;
	public GameObject car3;

	public Tiles strasse = null;
	public Tiles landschaft = null;
	public Tiles gegenverkehr = null;

	public Transform tempObject;
	public Transform tempObject2;
	public Transform tempObject3;

	// Use this for initialization
	public virtual void Start () 
	{

		strasse = new Tiles();
		strasse.anzahlabschnitte = 22;
		
		// Counting from 1 gives anzahlabschnitte - 1 clones, here 21, each one tile length further
		// along z.
		for(int i=1; i < strasse.anzahlabschnitte; i++)
		{
			tempObject = (Transform)Instantiate(
				model3d_strasse, 
				new Vector3( 0, 0, i * model3d_strasse.renderer.bounds.size.z), 
				Quaternion.identity);
				
			strasse.abschnittsliste.Add(tempObject.gameObject);
		}
					
		landschaft = new Tiles();
		landschaft.anzahlabschnitte = 3;
		landschaft.landschaftswechsel = 5;
		
		for(int i=1; i < landschaft.anzahlabschnitte; i++)
		{
			tempObject2 = (Transform)Instantiate(
				model3d_landschaft, 
				new Vector3( model3d_landschaft.transform.position.x, model3d_landschaft.transform.position.y, i * model3d_landschaft.renderer.bounds.size.z), 
				Quaternion.identity
				);
			
			landschaft.abschnittsliste.Add(tempObject2.gameObject);
		}
		
		gegenverkehr = new Tiles();
		gegenverkehr.anzahlabschnitte = 3;
		gegenverkehr.landschaftswechsel = 0;
		
		for(int i=1; i < gegenverkehr.anzahlabschnitte; i++)
		{
			tempObject3 = (Transform)Instantiate(
				model3d_gegenverkehr, 
				new Vector3( model3d_gegenverkehr.transform.position.x , model3d_gegenverkehr.transform.position.y, i * model3d_gegenverkehr.renderer.bounds.size.z), 
				Quaternion.identity);
			
			gegenverkehr.abschnittsliste.Add(tempObject3.gameObject);
		}
		
		// Templates are removed only after cloning, as every clone position was measured from
		// them.
		Destroy(model3d_strasse.gameObject);
		Destroy(model3d_landschaft.gameObject);
		Destroy(model3d_gegenverkehr.gameObject);
	}
	
	// Update is called once per frame
	public virtual void Update() {
		
		strasse.abschnitte_z_bewegung();
		landschaft.abschnitte_z_bewegung();
		gegenverkehr.abschnitte_z_bewegung();

	}
	
	public virtual void Tempo(float t)
	{
		strasse.geschwindigkeit = t;
		landschaft.geschwindigkeit = t;
		// A speed of 2 gives oncoming traffic a fixed 10; any other speed gives it one and a half
		// times as much, so 4 gives 6.
		if(t==2)
		gegenverkehr.geschwindigkeit = 10;
		else gegenverkehr.geschwindigkeit = t + t/2;
	}
}
