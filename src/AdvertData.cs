using UnityEngine;
using System.Xml;
using System.Globalization;

public class AdvertData : MonoBehaviour{

	public int updateTime;
	public string slotid;
	public string adURL;
	public string imgURL;
	public bool hd;
	public float x;
	public float y;
	public int active;

	public string slot;
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Every numeric attribute must be present and valid, or Parse throws. hd is true only for the
	/// exact string "true". The coordinates are dotted decimals, whatever the device's locale.
	/// </summary>
	public void parse(XmlReader data){
		updateTime=int.Parse(data.GetAttribute("updatetime"));
		slotid=data.GetAttribute("slotid");
		adURL=data.GetAttribute("adurl");
		imgURL=data.GetAttribute("imgurl");
		hd=(data.GetAttribute("hd")=="true");
		x=float.Parse(data.GetAttribute("x"),CultureInfo.InvariantCulture);
		y=float.Parse(data.GetAttribute("y"),CultureInfo.InvariantCulture);
		active=int.Parse(data.GetAttribute("active"));

		slot=slotid;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
