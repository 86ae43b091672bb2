/*
 * Shows one star of a level rating and lets a click set that rating. Each frame it reads the
 * stored rating of the level named under CurrentLevel, and a click stores this star's number and,
 * unless first is set, passes the change to the main camera's LevelSharer.
 */
using UnityEngine;

[System.Serializable]
public class RatingStars : MonoBehaviour {
    
    // The displayed star number.
    public int starNum;

    // The texture while the star is selected.
    public Texture StarOn = null;
    
    // The texture while the star is not selected.
    public Texture StarOff = null;

    public bool first = false;

    void Update() {
        // A level with no saved rating reads 0, so the star is lit when the rating reaches
        // starNum.
        if(PlayerPrefs.GetInt(PlayerPrefs.GetString("CurrentLevel") + "_Rating") >= starNum){
            guiTexture.texture = StarOn;
        } else {
            guiTexture.texture = StarOff;
        }

        if(guiTexture.HitTest(Input.mousePosition)) {
            if(Input.GetMouseButtonDown(0)) {
                // The signed change is sent, so rating 2 with a click on star 4 gives 2 and a
                // click on star 1 gives -1.
                int amount = starNum-PlayerPrefs.GetInt(PlayerPrefs.GetString("CurrentLevel") + "_Rating");
                PlayerPrefs.SetInt(PlayerPrefs.GetString("CurrentLevel") + "_Rating",starNum);

                if(!first)
                    Camera.main.GetComponent<LevelSharer>().StartCoroutine(Camera.main.GetComponent<LevelSharer>().UpdateRateLevel(PlayerPrefs.GetString("CurrentLevelDownload"),amount));
            }
        }
    }
}
