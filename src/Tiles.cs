/*
 * Scrolls a list of tiles toward negative z each frame and moves each tile that passes
 * z_neustartpunkt to behind the last tile handled, optionally at a random x.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tiles {

	public ArrayList abschnittsliste;

	public float pos;
	public float letztepos;
	public int i;

	public float streckenabschnittlaenge;
	public float geschwindigkeit;
	public float anzahlabschnitte;
	public float z_neustartpunkt;
	public int landschaftswechsel;

	// Use this for initialization
	public Tiles()
	{
		abschnittsliste = new ArrayList();

		streckenabschnittlaenge=10;
		anzahlabschnitte = 18;
		z_neustartpunkt = -38;
	}
	
	public virtual void abschnitte_z_bewegung()
	{

		foreach(GameObject obj in abschnittsliste)
		{
		
		float schritt = geschwindigkeit * Time.deltaTime;
		Vector3 p = obj.transform.position;
		
		if(obj.transform.position.z > z_neustartpunkt)
		{
			p.z = obj.transform.position.z - schritt;
			obj.transform.position = p;
		}
		else
		{
		
		pos = obj.transform.position.z;
		
		// The tile goes behind whichever is further along, itself or the tile handled before it,
		// which letztepos holds even across frames.
		if(pos <= letztepos)
		pos = letztepos;
		else
		pos = obj.transform.position.z;
		
		i++;
		if(i%(anzahlabschnitte-1)==1)
		p.z = pos + obj.renderer.bounds.size.z - schritt;
			
		else
		p.z = pos + obj.renderer.bounds.size.z;
		
		obj.transform.position = p;

		if(landschaftswechsel > 0)
		landschaftswechsel_xachse(obj, landschaftswechsel);
		
		}
		
		letztepos = obj.transform.position.z;
	
		}
	}
	
	private void landschaftswechsel_xachse(GameObject obj, int anzahl)
	{
		// Random.Range with ints excludes the maximum, so with anzahl 5 x is 0, -200, -400, -600
		// or -800.
		int xt = Random.Range(0, anzahl) * (-200);
		Vector3 p = obj.transform.position;
		p.x = xt;
		obj.transform.position = p;
	}
}
