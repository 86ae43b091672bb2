/*
 * On spawn, damages and pushes every collider within explosionRadius, runs its particle emitter
 * for half a second, and removes itself after explosionTimeout seconds. Damage falls off linearly
 * with the distance to the collider's nearest bounds point. With radius 5 and damage 100, a
 * collider 2 units away gets (1 - 2/5) * 100 = 60, and one at 5 or more gets 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Explosion : MonoBehaviour {
	public float explosionRadius = 5f;
	public float explosionPower = 10f;
	public float explosionDamage = 100f;
	public float explosionTimeout = 2f;
	public virtual IEnumerator Start() {
		var explosionPosition = transform.position;
		var colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
		foreach(Collider hit in colliders) {
			var closestPoint = hit.ClosestPointOnBounds(explosionPosition);
			float distance = Vector3.Distance(closestPoint, explosionPosition);
			var damage = (1f - Mathf.Clamp01((distance / explosionRadius)));
			damage = damage * explosionDamage;
			// DontRequireReceiver lets the message pass colliders that have no ApplyDamage on
			// themselves or their parents without logging an error.
			hit.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
		colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
		foreach(Collider hit in colliders) if(hit.rigidbody) hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3f);
		if(particleEmitter) {
			particleEmitter.emit = true;
			yield return new WaitForSeconds(0.5f);
			particleEmitter.emit = false;
		}
		Destroy(gameObject, explosionTimeout);
	}
}
