/*
 * Lays a poison cloud on the ground that poisons vehicles entering its trigger for activeTime
 * seconds and then removes itself. For 0.2 s after spawning, the thrower is ignored. After that,
 * the thrower can be poisoned too, but no Smirk is sent in that case.
 */
using UnityEngine;
using System.Collections;

public class GasCloud : ThrownItem
{
		Transform _trans;
		Transform trans {
				get {
						if (_trans == null) {
								_trans = transform;
						}
						return _trans;
				}
		}

		public float activeTime = 10.0f;
		public float effectDuration = 10.0f;

		public LayerMask groundLayers;
		public float heightFromGround;

		Timer escapeGraceTimer;

		void Start ()
		{
				escapeGraceTimer = new Timer (0.2f);
				PlaceOnGround ();
				StartCoroutine (WaitAndDestroy ());
		}

		void PlaceOnGround ()
		{
				RaycastHit hit;
				// Casts from 25 units above straight down. If nothing in groundLayers is hit, the
				// cloud stays where it was spawned.
				Ray ray = new Ray (trans.position + Vector3.up * 25.0f, Vector3.down);
				if (Physics.Raycast (ray, out hit, float.PositiveInfinity, groundLayers.value)) {
						trans.position = hit.point + Vector3.up * heightFromGround;
				}
		}

		void OnTriggerEnter (Collider target)
		{
				VehicleControls vc = target.GetComponent<VehicleControls> ();
				if (vc == null || (target.gameObject == owner && (bool)escapeGraceTimer)) {
						return;
				}

				vc.OnPoisoned (effectDuration);
				if (owner != vc.gameObject) {
						owner.SendMessage ("Smirk", SmirkType.gas, SendMessageOptions.DontRequireReceiver);
				}

				CarEffects ce = target.GetComponent<CarEffects> ();
				if (ce != null) {
						ce.OnPoisoned (effectDuration);
				}
		}

		IEnumerator WaitAndDestroy ()
		{
				yield return new WaitForSeconds (activeTime);
				// Removing the collider ends poisoning, while the particles get 3 more seconds to
				// fade before the object is destroyed.
				Destroy (collider);

				ParticleEmitter particles = GetComponentInChildren<ParticleEmitter> ();
				if (particles != null) {
						particles.emit = false;
				}
				yield return new WaitForSeconds (3.0f);
				Destroy (gameObject);
		}
}
