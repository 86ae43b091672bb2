/*
 * Drives the camera in two states. While the Bike's rigidbody is non-kinematic (play), it faces
 * yaw 300 and tracks the Player, or the rider ragdoll after a crash, at offsets x, y and z-5.
 * Otherwise it faces yaw 270 and lets the user pan with a drag that starts in the main square, or
 * nudge through screen-edge strips once RActivate has armed it. TouchDetect turns raw touch or
 * mouse state into the press flags both paths read.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour
{
	public float movespeed=1;
	private GameObject target;
	public int y=7, x=15, z=5;
	public float z1, y1, z1S, y1S;
	public bool play = false;
	private int s5;
	private int s;
	private int h5;
	private int h;
	public bool touchDown;
	public bool touchDown2;
	public bool touchUp;
	public bool activate;
	public Vector2 Spos;
	public RaycastHit hit;
	
	void Start ()
	{
		target = GameObject.FindGameObjectWithTag ("Player");
		// 5% margins in pixels for the edge strips and main-square bounds; a 1280-wide screen
		// gives s5 = 64.
		s5 = (int)(0.05f*Screen.width);
		s = Screen.width;
		h5 = (int)(0.05f*Screen.height);
		h = Screen.height;
		
		// CMode 1 presets: BPos 1 gives x 9, y 0, z 0; BPos 2 gives x 12, y 2, z 5. Other values
		// keep the inspector offsets.
		if (PlayerPrefs.GetInt ("CMode") == 1) 
		{
			if (PlayerPrefs.GetInt ("BPos") == 1) 
			{
				z = 0;
				y = 0;
				x = 9;
			}
			if (PlayerPrefs.GetInt ("BPos") == 2) 
			{
				z = 5;
				y = 2;
				x = 12;
			}
		}

		var posZ = transform.position;
		posZ.z = z;
		transform.position=posZ;
		var posY = transform.position;
		posY.y = y;
		transform.position=posY;
		var posX = transform.position;
		posX.x = x;
		transform.position=posX;

		z1=z;
		y1=y;
		// (-1,-1) marks that no drag is in progress.
		Spos=new Vector2(-1,-1);
	}
	
	void Update ()
	{	
		// In Mode 2, the first kinematic frame after play restores the panned z1 and y1; x is
		// pinned to 14 on every such frame.
		if(!GameObject.Find("Bike").rigidbody.isKinematic) play =true;
		else if(PlayerPrefs.GetInt("Mode")==2)
		{
			if(play)
			{
			var posZ = transform.position;
			posZ.z = z1;
			transform.position=posZ;
			var posY = transform.position;
			posY.y = y1;
			transform.position=posY;
			}
			var posX = transform.position;
			posX.x = 14;
			transform.position=posX;
			play = false;
		}

		
		if (play) 
		{
		
			if(((BikeControllerstickbike)GameObject.Find("Bike").GetComponent("BikeControllerstickbike")).crashed)target=GameObject.Find("RiderRagDoll(Clone)");
			if (target) 
			{
				var rot = transform.rotation;
				rot.eulerAngles = new Vector3(0, 300, 0);
				transform.rotation = rot;

				var dx = target.transform.position.x + x;
				var dy = target.transform.position.y + y;
				var dz = target.transform.position.z;
				var rayOrigin = new Vector3(dx, dy, (dz + z));
				

				// With no z offset, the camera follows in z only when nothing lies within 5.2
				// units along -z from the ray origin.
				if (z==0&&!Physics.Raycast(rayOrigin,new Vector3(0,0,-1),5.2f))
				{
					var newZ = target.transform.position.z + z-5;
					var posZ = transform.position;
					posZ.z = newZ;
					transform.position = posZ;
				}
				if (z!=0) 
				{
					var newZ = target.transform.position.z + z-5;
					var posZ = transform.position;
					posZ.z = newZ;
					transform.position = posZ;
				}
				var newY = target.transform.position.y + y;
				var posY = transform.position;
				posY.y = newY;
				transform.position = posY;
				var newX = target.transform.position.x + x;
				var posX = transform.position;
				posX.x = newX;
				transform.position = posX;
			}
			else
			target=GameObject.FindGameObjectWithTag ("Player");
		} else
		{
			TouchDetect();
			var rot = transform.rotation;
			rot.eulerAngles = new Vector3(0, 270, 0);
			transform.rotation = rot;

			if(activate)
			{
			if(touchDown2)
			{
				// Edge nudging: the right 5% strip raises z1, the strip from 15% to 20% of width
				// lowers it, and the top and bottom 5% strips raise or lower y1, each by movespeed
				// per frame.
				if (Input.mousePosition.x>s-s5)z1+=movespeed;
				if (Input.mousePosition.x<s5*4) if (Input.mousePosition.x>s5*3)z1-=movespeed;
				if (Input.mousePosition.y>h-h5)y1+=movespeed;
				if (Input.mousePosition.y<h5)y1-=movespeed;
				var posZ = transform.position;
				posZ.z = z1;
				transform.position=posZ;
				var posY = transform.position;
				posY.y = y1;
				transform.position=posY;
			}
			}else
			{
			if(touchDown)
			{
				if(InMainSquare())
				{
				// A drag anchors only if the first frame of the press lands in the main square;
				// the anchor and starting z1 and y1 are saved.
				Spos=Input.mousePosition;
				z1S=z1;
				y1S=y1;
				}
			}if(touchDown2)
			{
				if(Spos.x>-1)
				{
				var dx=Spos.x-Input.mousePosition.x;
				var dy=Spos.y-Input.mousePosition.y;
				
				// Dragging 100 pixels left of the anchor (dx = 100) moves z1 by +5.
				z1=z1S+(dx*0.05f);
				y1=y1S+(dy*0.05f);
				var posZ = transform.position;
				posZ.z = z1;
				transform.position=posZ;
				var posY = transform.position;
				posY.y = y1;
				transform.position=posY;
				}
			}
			if(touchUp)Spos=new Vector2(-1,-1);
			}
			
		}
		// Edge nudging stays armed only while the press lasts.
		if(!touchDown2)activate=false;
	}
	
	public void TouchDetect()
	{
		// touchUp is true only on the first frame with no input after a press; touchDown is true
		// only on the first frame of a press.
		if(Input.touchCount<=0&&!Input.GetMouseButton(0))
		{
			touchUp=false;
			if(touchDown2)touchUp=true;
			touchDown=false;
			touchDown2=false;
		}
		if(Input.touchCount>0||Input.GetMouseButton(0)) 
		{
			if(touchDown)touchDown=false;
			if(!touchDown2){touchDown=true;touchDown2=true;}
		}
	}
	
	public void RActivate()
	{
		activate=true;
	}
	
	public bool InMainSquare()
	{
		bool inside=false;
		// The main square spans 15% to 95% of width and 5% to 95% of height, bounds excluded.
		if(Input.mousePosition.x<s-s5)if(Input.mousePosition.x>s*0.15f)if(Input.mousePosition.y<h-h5)if(Input.mousePosition.y>h5)inside=true;
		return inside;
	}
}
