/*
 * Shows a per-frame readout in a GUIText. It records BW's angular velocity and the accelerometer
 * axes, and keeps a running minimum (x1, y1, z1) and maximum (x2, y2, z2) for each axis. Touch
 * positions and then the mouse ray overwrite x and y before they are printed, so the text shows
 * the ray values.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiEditor : MonoBehaviour
{
	public GUIText gui;
	public GameObject BW;
	public GameObject Bs;
	public int ranint;
	private float x1;
	private float x2;
	private float y1;
	private float y2;
	private float z1;
	private float z2;
	private float x;
	private float y;
	private float z;
	public GuiEditor() {
		this.ranint = 22;
	}
	public virtual void  Update (){
		// BW's x angular velocity is truncated toward zero into ranint.
		this.ranint = (int)(this.BW.rigidbody.angularVelocity.x);

		this.x = Input.acceleration.x;

		this.y = Input.acceleration.y;

		this.z = Input.acceleration.z;
		// The bounds start at the field default of zero, so a minimum never rises above 0 and a
		// maximum never falls below 0.
		if(!(this.x >= this.x1))
		{
			this.x1 = this.x;
		}
		if(!(this.x <= this.x2))
		{
			this.x2 = this.x;
		}
		if(!(this.y >= this.y1))
		{
			this.y1 = this.y;
		}
		if(!(this.y <= this.y2))
		{
			this.y2 = this.y;
		}
		if(!(this.z >= this.z1))
		{
			this.z1 = this.z;
		}
		if(!(this.z <= this.z2))
		{
			this.z2 = this.z;
		}
		if((Input.touchCount > 0))
		{
			this.x = Input.GetTouch(0).position.x;

			this.y = Input.GetTouch(0).position.y;
		}
		if((Input.touchCount > 1))
		{
			this.x1 = Input.GetTouch(1).position.x;

			this.y1 = Input.GetTouch(1).position.y;
		}
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		// Takes the point at distance origin.x / |direction.x| along the ray. For example,
		// origin.x 2 and direction.x -0.5 give distance 4 and a point at x 0.
		this.x = ray.GetPoint((ray.origin.x / Mathf.Abs(ray.direction.x))).x;

		this.y = ray.direction.x;

		this.gui.text = ((("x0= " + this.x.ToString("F2")) + ", y0= ") + this.y.ToString("F2"));
	}
}
