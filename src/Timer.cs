/*
 * Times a run from AtStart to AtEnd and shows it in gui with two decimals: the live elapsed time
 * while timing, otherwise the last result k. A stored Mode of 4 turns on expert mode, where
 * preTime, the previous result, is added on top.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Timer : MonoBehaviour {
	public float i;
	float currentTime;
	public float k;
	public float l;
	public float preTime;
	public bool timing;
	public GUIText gui;
	public bool expertMode;
	public bool SkillZMode;
	public virtual void Start() {
		if((PlayerPrefs.GetInt("Mode") == 4)) expertMode = true;
	}
	
	public virtual void Update() {
		if(timing) {
			currentTime = ((Time.time - i));
			if(expertMode) currentTime = ((currentTime + preTime));
			gui.text = currentTime.ToString("F2");
		}
		else {
			gui.text = k.ToString("F2");
		}
	}
	
	public virtual void AtStart() {
		if(expertMode) {
			// In expert mode the clock only starts when the stored PLevel is 1.
			if((PlayerPrefs.GetInt("PLevel") == 1)) {
				timing = true;
				i = Time.time;
			}
		}
		else {
			if(SkillZMode) {
				// A repeated AtStart in SkillZMode keeps the first start time i, so crossing the
				// start again does not reset the clock.
				if(!timing) i = Time.time;
				timing = true;
			}
			else {
				timing = true;
				i = Time.time;
			}
		}	}
	
	public virtual void AtEnd() {
		// A finish while crashed is ignored and the clock keeps running.
		if(!gameObject.GetComponent<BikeControllerstickbike>().crashed) {
			timing = false;
			k = ((Time.time - i));
			if(expertMode) {
				// l keeps this run's own time; with k 12.5 and preTime 30, l is 12.5 and k becomes
				// 42.5, which is stored as the next preTime.
				l = k;
				k = ((k + preTime));
			}
			gui.text = ("Time = " + k);
			preTime = k;
			ReportSkillz(k);
		}
	}
	
	public virtual void ReportSkillz(float score) {
		// Outside the bike controller's static SkillzMode nothing is reported and the scene stays
		// loaded.
		if(!BikeControllerstickbike.SkillzMode) return ;
		var dict = new Dictionary<string, string>();
		dict["Score"] = score.ToString();
		Skillz.ReportFinalScore(dict);
		MobclixAndroidAdapter.destroyBanner();
		Application.LoadLevel(0);
	}
}
