/*
 * Shows a full-screen promotion banner fetched over the network. Start counts launches in
 * PlayerPrefs and, once the stored interval has passed, downloads a comma-separated reply and
 * saves its interval field; otherwise a placeholder reply keeps the banner hidden. The banner is
 * shown only if the reply's flag is true, enough launches have happened and the store link does
 * not contain this app's name; then the image is downloaded. OnGUI draws the banner and a close
 * button and hides the Demo ads on every frame while it shows.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions; 

public class crosspromotion : MonoBehaviour {
	public string url="http://crosspromo.example/getdata/android";
	public string achtung="productname(=app name) von playersettings muss im appstorelink(appengine) vorkommen um eigen crosspromotion zu vermeiden";
	private string appname="freakypolice";
	
	
	private Texture image;

	
	private string appstorelink;
	
	
	
	
	private int loaded =0;
	private bool show = true;
	
	private int w;
	private int h;
	private int px;
	private int py;

	private int w2;
	private int h2;
	private int px2;
	private int py2;
	
	private int startups;
	
	private string data;
	
	private string[] info;
	
	public Demo csharp;
	
	public GUIStyle myButtonStyle2;
	
	
	// Use this for initialization
	IEnumerator Start () {
		csharp =(Demo)GetComponent(typeof(Demo));
		
		
		System.DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);

		double timestamp = (System.DateTime.UtcNow - epochStart).TotalSeconds;
		
		
		
		
		
		
		int lasttimestamp;
		lasttimestamp=PlayerPrefs.GetInt("clasttimestamp");
		

		
		
		// Counts every launch, including those that skip the download, so the reply's startup
		// threshold is compared against all launches.
		startups=PlayerPrefs.GetInt("cstartups")+1;
		
		PlayerPrefs.SetInt("cstartups",startups);
		
		print(lasttimestamp+PlayerPrefs.GetInt("cmintime"));
		print(timestamp);
		// With both keys unset GetInt returns 0, so the first launch downloads; later ones wait
		// until cmintime seconds have passed since the stored time.
		if(lasttimestamp+PlayerPrefs.GetInt("cmintime")<timestamp)
		{
			
			
			// The time is saved before the request, so a failed download still delays the next
			// attempt by the stored interval.
			PlayerPrefs.SetInt("clasttimestamp",(int)timestamp);
			WWW www = new WWW(url);
			yield return www;
			
			data=www.text;//true,appstorelink,bildlink,mindisplaytime,mindisplaystartups
			// A failed request or a reply of fewer than five fields shows no banner.
			info=	data.Split(',');
			if(www.error!=null||info.Length<5) yield break;
			
			PlayerPrefs.SetInt("cmintime",int.Parse(info[3]));
		}else{
			// Placeholder reply whose false flag hides the banner without any request.
			data="false,0,0,0,0";
			info=	data.Split(',');
		}
		
		
		
			appstorelink=info[1];
			if(info[0]!="true"&&info[0]!="false")
			{
				show=false;
			}else{
				show=bool.Parse(info[0]);
				if(startups<int.Parse(info[4])) show=false; //anzahl zahl eindeutig int
				appstorelink=info[1];
				
				
				
				
				
				
				// Removes spaces and lowercases the name, e.g. "freaky police" becomes
				// "freakypolice", so a link to this same app hides the banner.
				string prodname = Regex.Replace( appname, @"( )+", string.Empty ).ToLower( );
				
				if( appstorelink.Contains( prodname ) ){
					show=false;
				} else		
					
					if(show)
				{
					WWW Pimage = new WWW(info[2]);
					yield return Pimage;
					
					// Set only after the image request finishes, so OnGUI draws nothing before the
					// texture exists.
					loaded=1;
					image= Pimage.texture;
				}
			}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI(){
		if(loaded==1&&show)
		{
			screen();
			csharp.HideAds();
		}
	}
	
	
	
void screen(){
		//screen
		
		GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);
	
		// Font size is 6% of the mean screen side, e.g. 1280x720 gives 1000 * 0.06 = 60.
		buttonStyle.fontSize = Mathf.RoundToInt( (Screen.width+Screen.height)/2 * 0.06f);
		
		buttonStyle.alignment=TextAnchor.MiddleCenter;
		
		buttonStyle.normal.textColor = Color.white;
		buttonStyle.hover.textColor = Color.black;
	
		
		myButtonStyle2.stretchHeight=true;
		myButtonStyle2.alignment=TextAnchor.MiddleCenter;
		
		myButtonStyle2.normal.background=(Texture2D)image;
	
		GUI.depth=0;
	
		// In both orientations the close button sits in the banner's top-right corner: landscape
		// banner spans 20% to 80% and the button 73% to 80%; portrait spans 5% to 95% and 85% to
		// 95%, with matching tops.
		if(Screen.width>Screen.height){
			w = (int)(Screen.width *.6f);
			h = (int)(Screen.height * 0.9f);
			px = (int)(Screen.width * 0.2f);
			py = (int)(Screen.height * 0.05f);
		
			w2 = (int)(Screen.width *.07f);
			h2 = (int)(Screen.height * 0.1f);
			px2 = (int)(Screen.width * 0.73f);
			py2 = (int)(Screen.height * 0.05f);
		
		}else if (Screen.width<Screen.height)
		{
			w = (int)(Screen.width *.9f);
			h = (int)(Screen.height * 0.5f);
			px = (int)(Screen.width * 0.05f);
			py = (int)(Screen.height * 0.25f);
		
			w2 = (int)(Screen.width *.1f);
			h2 = (int)(Screen.height * 0.07f);
			px2 = (int)(Screen.width * 0.85f);
			py2 = (int)(Screen.height * 0.25f);
		
		
		}
	
	// Closing only clears show; the stored fetch interval stays as it is.
	if(GUI.Button(new Rect(px2,py2,w2,h2),"X",buttonStyle)){
		show=false;
	}
	
	if(GUI.Button(new Rect(px,py,w,h),"",myButtonStyle2)){
		show=false;
		// A banner click also sets the fetch interval to 86400 seconds, one day, before opening
		// the store link.
		PlayerPrefs.SetInt("cmintime",86400);
		Application.OpenURL(appstorelink);
	}
	
}
	
}
