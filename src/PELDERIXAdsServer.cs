/*
 * Loads an ad configuration XML, from the server when the device is online and from a bundled
 * Resources text asset otherwise. A reply containing "site-info", or a request error, also falls
 * back to the local file. GetIconPackage reads from the loaded document.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class PELDERIXAdsServer : MonoBehaviour {
	

	private XmlDocument xmlAds;
	public string BundleName;
	public string Server_URL;
	// Use this for initialization
	void Start ()
	{
		Package_Loader ();
	}
	IEnumerator wait()
	{
		yield return new WaitForSeconds(5);
		GetIconPackage ();
	}
	public void Package_Loader()
	{

		// Server_URL is changed in place, so a second call would append the suffix again.
		Server_URL = Server_URL + BundleName + ".xml";

		if (isInternetConnected ()) {
			AddInitialiser ();
		} else {
			
			Debug.Log ("Internet Not Available...");
			StartCoroutine (xmlLoadLocally ());
		}
	}

	public static bool isInternetConnected()
	{
		return ( Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
			Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork );
	}
	public void AddInitialiser (){
		Debug.Log ("Internet Is Connected");

		WWW NetAds = new WWW (Server_URL);
		Debug.Log ("URL is: " + Server_URL);
		StartCoroutine (WaitForRequest (NetAds));
		
	}
	IEnumerator WaitForRequest(WWW www){
		yield return www;
		if(www.error == null){
			if(www.text.Contains("site-info"))
			{
				Debug.Log ("URL is: " + Server_URL);
				Debug.Log("No Ad File Found");
				StartCoroutine(xmlLoadLocally());
			}
			else
			{
				Debug.Log("XML Found at : "+ www.url);
				StartCoroutine (xmlLoading());
			}
			
		}else{
			Debug.Log("WWW Error: "+ www.error);
			StartCoroutine(xmlLoadLocally());
		}
	}

	public IEnumerator xmlLoading()
	{
		yield return new WaitForSeconds(2);
		xmlAds = new XmlDocument ();
		// XmlDocument.Load fetches the URL itself, so the data is requested a second time here.
		// xmlAds is null until one of these loaders finishes, at least 2 seconds after Start.
		xmlAds.Load (Server_URL);
	}
	public IEnumerator xmlLoadLocally()
	{
		yield return new WaitForSeconds(2);
		TextAsset toLoad = (TextAsset)Resources.Load(BundleName);
		xmlAds = new XmlDocument ();
		xmlAds.LoadXml (toLoad.text);
		Debug.Log ("xml Load Locally");
	}
	public string GetIconPackage ()
	{
		XmlNodeList list = xmlAds.GetElementsByTagName ("crosspromoId");
		for (int i = 0; i < list.Count; i++) {
			// The loop returns on its first pass, so only the first "crosspromoId" element is
			// read. An element's Value is null, which leaves just its first child's inner text.
			return list [i].Value + list [i].ChildNodes.Item(0).InnerText;
		}
		return string.Empty;
	}


	
}
