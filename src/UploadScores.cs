/*
 * A click on the GUI texture while gui1 reads "Upload Scores" starts CreateSave, which turns saved
 * best times, medals and ratings into a text and posts it as a file named after the device ID. The
 * top-rated list is fetched first to learn which downloaded levels to include. The upload URL
 * carries a random aid and a hash of aid plus secretKey.
 */
using UnityEngine;
using System;
using System.Security;
using System.Collections;

[System.Serializable]
public class UploadScores : MonoBehaviour {
	string getRD100Url;
	string secretKey;
	string uploadSUrl;
	string FileSave;
	public GUIText gui1;
	public GUIText gui2;
	public UploadScores() {
		getRD100Url = "http://www.bike-levels.example/Trials/generated/TopRated.txt";
		secretKey = "YOUR_SECRET_KEY";
		uploadSUrl = "http://www.bike-levels.example/Trials/Levels/uploadSave.php?";
	}
	
	public virtual void Update() {
		if((Input.GetMouseButtonDown(0) && (gui1.text == "Upload Scores"))) {
			if(guiTexture.HitTest(Input.mousePosition)) {
				StartCoroutine(CreateSave());
			}
		}
	}
	
	public virtual IEnumerator CreateSave() {
		gui1.text = "Uploading...";
		gui2.text = "Please wait";
		FileSave = string.Empty;
		FileSave = (FileSave + AddEFloat("ExpertbestH"));
		var i = 0;
		// Levels 0 to 45 are checked; a level with no positive best time is left out.
		while((i < 46)) {
			if(!(PlayerPrefs.GetFloat(("Level" + i.ToString() + "bestH")) <= 0)) {
				FileSave = (FileSave + AddEFloat(("Level" + i.ToString() + "bestH")));
				FileSave = (FileSave + AddInt(("Level" + i.ToString() + "Medal")));
			}
			i++;
		}
		var levels_get = new WWW(getRD100Url);
		yield return levels_get;
		// If the list cannot be fetched, the upload still goes ahead with only the expert and
		// numbered level data.
		if(!string.IsNullOrEmpty(levels_get.error)) print(("There was an error getting the Levels: " + levels_get.error)); else {
			// The piece after the last "/" is skipped, and the text before the first "?" in each
			// entry names the level.
			var levelEntries = levels_get.text.Split(new char[]{"/"[0]});
			var j = 0;
			while((j < (levelEntries.Length - 1))) {
				var entryParts = levelEntries[j].Split(new char[]{"?"[0]});
				if(!(PlayerPrefs.GetFloat(("Download_" + entryParts[0] + "bestH")) <= 0)) {
					FileSave = (FileSave + AddEFloat(("Download_" + entryParts[0] + "bestH")));
					FileSave = (FileSave + AddInt(("Download_" + entryParts[0] + "Medal")));
					FileSave = (FileSave + AddInt(("Download_" + entryParts[0] + "_Rating")));
				}
				j++;
			}
		}
		var form = new WWWForm();
		form.AddField("name", ("test" + ".txt"));
		form.AddBinaryData("file", System.Text.Encoding.UTF8.GetBytes(FileSave), (SystemInfo.deviceUniqueIdentifier + ".txt"), "text/plain");
		var randObj = new System.Random();
		// System.Random.Next excludes its upper bound, so aid lies from 10000 to 3999999.
		var aid = randObj.Next(10000, 4000000).ToString();
		var hash = Md5Script.Md5Sum((aid + secretKey));
		var upload_url = uploadSUrl + "&aid=" + aid + "&hash=" + hash;
		var upload = new WWW(upload_url, form);
		yield return upload;
		if(!string.IsNullOrEmpty(upload.error)) print(("Error submitting Level: " + upload.error)); else {
			print(("data was successfully posted!" + upload.text));
			var replyText = upload.text.Split(new char[]{"?"[0]});
			// Success needs the reply's second "?"-separated field to read "true".
			if((replyText[1] == "true")) {
				print("Level Uploaded Successfully.");
				gui1.text = "Upload";
				gui2.text = "Successful.";
			}
		}
		// Text still reading "Uploading..." means success was never seen, so the button is put
		// back for another try.
		if(gui1.text == "Uploading...") {
			gui1.text = "Upload Scores";
			gui2.text = "Please Try again later.";
		}
	}
	
	/// <summary>
	/// Writes three records, each as type/name/value ending in "?": the float itself, its _used_key
	/// int and its _encryption_check string; name "X" with value 2.5 starts with "f/X/2.5?".
	/// </summary>
	public virtual string AddEFloat(string name) {
		var TextFile = string.Empty;
		TextFile = (("f" + "/") + name + "/" + PlayerPrefs.GetFloat(name) + "?");
		TextFile = TextFile + (("i" + "/") + name + "_used_key" + "/" + PlayerPrefs.GetInt((name + "_used_key")) + "?");
		TextFile = TextFile + (("s" + "/") + name + "_encryption_check" + "/" + PlayerPrefs.GetString((name + "_encryption_check")) + "?");
		return TextFile;
	}
	
	//--- Save Int ---
	public virtual string AddEInt(string name) {
		// Same three records as AddEFloat, but the main value is read as an int.
		var TextFile = string.Empty;
		TextFile = (("i" + "/") + name + "/" + PlayerPrefs.GetInt(name) + "?");
		TextFile = TextFile + (("i" + "/") + name + "_used_key" + "/" + PlayerPrefs.GetInt((name + "_used_key")) + "?");
		TextFile = TextFile + (("s" + "/") + name + "_encryption_check" + "/" + PlayerPrefs.GetString((name + "_encryption_check")) + "?");
		return TextFile;
	}
	
	//--- Save Int ---
	public virtual string AddInt(string name) {
		// Writes a single int record with no key or check records, such as "i/Level3Medal/2?".
		var TextFile = string.Empty;
		TextFile = (("i" + "/") + name + "/" + PlayerPrefs.GetInt(name) + "?");
		return TextFile;
	}
}
