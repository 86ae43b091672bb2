/*
 * Makes an object blow up once: when a collider named Bike or tagged Explode or Player enters its
 * trigger, or when it receives ApplyDamage. Nothing can set it off until the 0.5 s arming delay
 * that Start schedules has passed. When the Explosion preference is 1, Detonate removes the object
 * and spawns its explosion and dead replacement under LevelObjectsP; otherwise it only passes
 * ApplyDamage on to the Bike object.
 */
using UnityEngine;

[System.Serializable]
public class DamageReceiver : MonoBehaviour {
	public float hitPoints = 100f;
	public float detonationDelay;
	public Transform explosion;
	public Rigidbody deadReplacement;
	/// <summary>
	/// Starts true so nothing detonates before DelayedDetonate clears it, and is set again on the
	/// first trigger so that later hits are ignored.
	/// </summary>
	public bool detonating = true;
	public virtual void Start() {
		Invoke("DelayedDetonate", 0.5f);
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if(((((other.name == "Bike") || other.CompareTag("Explode")) || other.CompareTag("Player")) && !detonating)) {
			detonating = true;
			var particleEmitter = ((ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter)));
			if(particleEmitter) particleEmitter.emit = true;
			Detonate();
		}
	}
	
	public virtual void DelayedDetonate() {
		detonating = false;
	}
	
	public virtual void ApplyDamage() {
		if(!detonating) {
			detonating = true;
			Detonate();
		}
	}
	
	public virtual void Detonate() {
		if((PlayerPrefs.GetInt("Explosion") == 1)) {
			Destroy(gameObject);
			Transform explosionInstance;
			if(explosion) {
				explosionInstance = ((Transform)Instantiate(explosion, transform.position, transform.rotation));
				explosionInstance.transform.parent = GameObject.Find("LevelObjectsP").transform;
			}
			Rigidbody deadReplacementInstance;
			if(deadReplacement) {
				deadReplacementInstance = ((Rigidbody)Instantiate(deadReplacement, transform.position, transform.rotation));
				if((this.rigidbody != null)) {
					deadReplacementInstance.rigidbody.velocity = this.rigidbody.velocity;
					deadReplacementInstance.angularVelocity = this.rigidbody.angularVelocity;
				}
				deadReplacementInstance.transform.parent = GameObject.Find("LevelObjectsP").transform;
			}
			var particleEmitter = ((ParticleEmitter)GetComponentInChildren(typeof(ParticleEmitter)));
			if(particleEmitter) {
				particleEmitter.emit = false;
				// Destroy takes effect later in the frame, so detaching a child emitter here keeps
				// it, and the particles it has already emitted, from going with the object.
				particleEmitter.transform.parent = null;
			}
		}
		else GameObject.Find("Bike").SendMessage("ApplyDamage");
	}
}
