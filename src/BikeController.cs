/*
 * Drives a bike each frame from keys, touch and tilt. BW receives drive torque, Down brakes both
 * wheels, and lean torque is applied to the body while the rider animation is steered toward a
 * target time. Jump, Menu or OnCrash toggles between freezing the bike at a respawn point and
 * releasing it.
 */
using UnityEngine;

[System.Serializable]
public class BikeController : MonoBehaviour {
	public GameObject BW,FW;
	public GameObject Rider;
	public int maxForce = 2100;
	private int tf;
	public int torqueForceLeft = 100;
	public int torqueForceRight = 50;

	private int respawnX;
	private bool freeze = false;

	public GUIText gui;

	private int mxf3;
	
	public Animation anim;
	
	public float animspeed;
	public AnimationState ast;
	private float animtarget;
	private float animdif;
	
	private bool reset = false;

	private Transform t;
	private GameObject childObject;
	 
	public void  Start () {
		ast = anim["RiderAnimation"];
		t = transform;
		freeze = false;
	}

	public void  Update () {

		// Drive torque drops by a third of maxForce above a spin of 10 and by another third above
		// 30. For example, 2100 gives 2100, 1400 or 700, which is then scaled by the frame time.
		mxf3 = (int)(maxForce * 0.33333f);
		animtarget = 0.5f;

		BW.rigidbody.SetMaxAngularVelocity(100);
		tf = maxForce;


		if (BW.rigidbody.angularVelocity.x > 10){
			tf -= mxf3;
			if (BW.rigidbody.angularVelocity.x > 30)
				tf -= mxf3;
		}
		tf = (int)(tf * Time.deltaTime);	

		if(Input.GetButton("Up") || Input.touchCount > 0) 
			BW.rigidbody.AddTorque(tf,0,0);

		// Each wheel gets torque opposite to its current x spin, and a wheel at exactly zero spin
		// gets none.
		if(Input.GetButton("Down")){
			if (FW.rigidbody.angularVelocity.x > 0 )
				FW.rigidbody.AddTorque(-maxForce * Time.deltaTime,0,0);
			if (FW.rigidbody.angularVelocity.x < 0)
				FW.rigidbody.AddTorque(maxForce * Time.deltaTime,0,0);
			if (BW.rigidbody.angularVelocity.x > 0)
				BW.rigidbody.AddTorque(-maxForce * Time.deltaTime,0,0);
			if (BW.rigidbody.angularVelocity.x < 0)
				BW.rigidbody.AddTorque(maxForce * Time.deltaTime,0,0);
		}
	
		if(Input.GetButton("Right") || Input.acceleration.y < 0)
			if(Input.acceleration.y > -0.5f && Input.acceleration.y < 0){ 
				rigidbody.AddRelativeTorque(-torqueForceRight * Time.deltaTime * Input.acceleration.y * 2, 0,0); 
				animtarget = 0.5f - Input.acceleration.y;
			} else {
				rigidbody.AddRelativeTorque(torqueForceRight * Time.deltaTime, 0,0);
				animtarget = 1;
			}
		
		if(Input.GetButton("Left") || Input.acceleration.y > 0)
			if(Input.acceleration.y < 0.5f && Input.acceleration.y > 0){
				rigidbody.AddRelativeTorque(-torqueForceLeft * Time.deltaTime * Input.acceleration.y * 2,0,0);
				animtarget = 0.5f - Input.acceleration.y;
			} else {
				rigidbody.AddRelativeTorque(-torqueForceLeft * Time.deltaTime,0,0);
				animtarget = 0;
			}
				
		
		if(Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Menu) || reset){
			reset = false;
			
			// The first press stops every child rigidbody and the body, makes them kinematic and
			// moves the bike to (respawnX, 2, 0). The next press makes them dynamic again.
			if (!freeze) {
				respawnX = (int)rigidbody.position.x;
				if (respawnX == 2) respawnX = 0;
				else respawnX = 0;

				foreach(Transform child in t){
               		childObject = child.gameObject;
               		if(childObject.rigidbody){
               			childObject.rigidbody.velocity = Vector3.zero;
               			childObject.rigidbody.angularVelocity = Vector3.zero;
               			childObject.rigidbody.isKinematic = true;
               		}
           		}

				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
				rigidbody.isKinematic = true;
				rigidbody.Sleep();

				rigidbody.transform.position = new Vector3(respawnX,2,0);
				rigidbody.transform.rotation = Quaternion.identity;
				freeze = true;
			}
			else {
				foreach(Transform child in t){
               		childObject = child.gameObject;
               		if(childObject.rigidbody) childObject.rigidbody.isKinematic = false;
           		}
           		
				rigidbody.isKinematic = false;
				rigidbody.WakeUp();
				freeze = false;
			}
		}

		if(Input.GetKey(KeyCode.Escape)) Application.Quit();
		else {
			// Speed is the squared distance to animtarget, signed toward it, so the rider slows as
			// it nears the target. For example, time 0 with target 1 gives animspeed.
			animdif = Mathf.Pow(ast.time - animtarget, 2);

			if (ast.time == animtarget)
				ast.speed = 0;
			else if (ast.time > animtarget) 
				ast.speed = -animspeed * animdif;
			else if (ast.time < animtarget) 
				ast.speed = animspeed * animdif;
		}
	}


	/// <summary>
	/// Sets a flag so that the next Update runs the same toggle as the Jump button.
	/// </summary>
	public void  OnCrash  (){
		reset = true;

	}
	
	
	
}
