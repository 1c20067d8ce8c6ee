/*
 * Shows one advert as a tappable icon. init only records the advert, and Update then starts
 * loadImage once, which reuses slotid.png from the cache folder or else downloads imgURL and
 * caches it. Tapping the sprite sends openLink here.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class AdvertDisplay : MonoBehaviour {

	AdvertData ad;
	Texture2D image;
	bool needToLoad;

	// Use this for initialization
	void Start () {
	}

	public void init(AdvertData ad){
		this.ad=ad;
		this.needToLoad=true;
	}

	IEnumerator loadImage(){
		image=GetLocalImage();   
        if (image == null) {
			Debug.Log("download new");
            yield return StartCoroutine(DownloadImageToAdvert());

        } else {
			Debug.Log("load local");
            imageLoad();
        }
	}

	void imageLoad(){

		// Centres the sprite on the texture at 100 pixels per unit, parents it and its collection
		// here, places it one unit along -z, and adds a button that shrinks to 0.99 and messages
		// openLink.
		GameObject sprite=tk2dSprite.CreateFromTexture(image, tk2dSpriteCollectionSize.PixelsPerMeter(100), 
		                new Rect(0, 0, image.width, image.height), new Vector2(image.width/2, image.height/2));
		                sprite.transform.parent=transform;
		                sprite.layer=gameObject.layer;
		                sprite.transform.localPosition=Vector3.back;
		                sprite.GetComponent<tk2dSprite>().Collection.transform.parent=transform;
		sprite.AddComponent<tk2dButton>();
		tk2dButton b=sprite.GetComponent<tk2dButton>();
		b.targetScale=0.99f;
		b.targetObject=gameObject;
		b.messageName="openLink";
		needToLoad=false;
	}

	void openLink(){
		Debug.Log(ad.adURL + " " + ad.slotid);
		// adURL is used as the store package id.
		Application.OpenURL("market://details?id="+ad.adURL);
	}


	// Update is called once per frame
	void Update () {
		if(needToLoad){
			// Clearing the flag first keeps later frames from starting the coroutine again.
			needToLoad=false;
			StartCoroutine(loadImage());
		}
	}
	 // Download an image and apply it to the advert texture
	IEnumerator DownloadImageToAdvert() {
		WWW imageDownload = new WWW(ad.imgURL);
        yield return imageDownload;

        if (imageDownload.error != null) {
            Debug.LogError("Image Download error: " + imageDownload.error);
        } else {

			// The 0×0 size is replaced by the decoded image's size.
			Texture2D texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);

			// assign the downloaded image to sprite
			imageDownload.LoadImageIntoTexture(texture);

            image = texture;
            // Save Image
            Directory.CreateDirectory(InHouseAds.instance.cachePath);

            // Save to disk
            string cacheFile = GetCacheFilePath();
            if (cacheFile != null) {
                FileStream cache = new FileStream(cacheFile, FileMode.Create);
                BinaryWriter w = new BinaryWriter(cache);
                w.Write(image.EncodeToPNG());
                w.Close();
                cache.Close();
            } else {
                Debug.LogError("Image cache path outside cache folder: " + ad.slotid);
            }
        }
		
        // After a failed download, image is still null from GetLocalImage, so no sprite is built.
        if (image != null)
            imageLoad();
        // release the download to free up memory
        imageDownload.Dispose();
        imageDownload = null;

        // flag GC
        System.GC.Collect();
	}

	string GetCacheFilePath() {
		string cacheDir = InHouseAds.instance.cachePath;
		// Ending the normalised folder with one separator makes the prefix test match only paths
		// inside it, not a sibling such as adverts2.
		string baseDir = Path.GetFullPath(string.IsNullOrEmpty(cacheDir) ? "." : cacheDir)
			.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		// A slotid such as ../x resolves outside the folder and gives null, so nothing is read or
		// written.
		string fullPath = Path.GetFullPath(Path.Combine(baseDir, ad.slotid + ".png"));
		if (!fullPath.StartsWith(baseDir, System.StringComparison.Ordinal))
			return null;
		return fullPath;
	}

	Texture2D GetLocalImage() {
        string imagePath = GetCacheFilePath();

        if (imagePath != null && File.Exists(imagePath)) {
            byte[] data = File.ReadAllBytes(imagePath);
			Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			texture.LoadImage(data);

			// Images of 20 pixels or fewer on a side are rejected and logged, and the caller then
			// downloads a fresh copy.
			if (texture != null && texture.width > 20 && texture.height > 20)
				return texture;
			else
				Debug.LogError("AVHouseAdManager.GetLocalImage() - Error loading image: " + imagePath);
        }
		return null;
    }
}
