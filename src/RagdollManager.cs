/*
 * Turns a killed enemy into a physics ragdoll, then fades and destroys the body. makeRagDoll
 * disables the colliders and animator, hands the bones to physics, reparents the enemy under the
 * object tagged DeadBodies and sets isDead. From then on Update counts waitDeathTimer down, swaps
 * the meshes to deadShader once, lowers their alpha as bodyFadeTime runs out, and destroys the
 * object at zero. Start must run before makeRagDoll, because it caches the rigidbodies, the
 * animator and the DeadBodies parent.
 */
using UnityEngine;

public class RagdollManager : MonoBehaviour
{
		public bool isDead;
		public float bodyFadeTime = 10.0f;
		public GameObject deadBodies;
		private Rigidbody[] ragdollComps;
		private Animator anim;
		public GameObject gun;
		public GameObject muzzle;
		public GameObject powerUp;
		public SkinnedMeshRenderer enemyMesh;
		public SkinnedMeshRenderer gunMesh;
		public SkinnedMeshRenderer headMesh;
		private float fadeFactor;
		public Shader deadShader;
		private float waitDeathTimer = 5.0f;
		public bool isFading;
		public Collider mainParent;
		public Collider head;
		bool oncePower;

		void Start ()
		{
				oncePower = true;
				if (enemyMesh == null) {
						enemyMesh = GetComponentInChildren<SkinnedMeshRenderer> ();	
				}
				ragdollComps = GetComponentsInChildren<Rigidbody> ();	
				anim = GetComponent<Animator> ();
				deadBodies = GameObject.FindWithTag ("DeadBodies");
				// Reciprocal of the fade time, so fadeFactor * bodyFadeTime maps the remaining
				// time to an alpha from 1 down to 0. With the default of 10 s, 4 s left gives 0.4.
				fadeFactor = (1 / bodyFadeTime);
		}

		void Update ()
		{
				if (isDead) {
						if (oncePower && GameState.GetInstance.currentMission != GameState.AllMissions.k_JungleNight_Sniper && GameState.GetInstance.currentMission != GameState.AllMissions.k_JungleNight_Getaway && GameState.GetInstance.currentMission != GameState.AllMissions.k_JungleDaySniper_Legendary) {
								int r = Random.Range (1, 100);
								if (r < 20) {
								}
								oncePower = false;
						}
						// Runs on every dead frame, so the muzzle stays hidden even if something
						// turns it back on.
						muzzle.SetActive (false);
						if (waitDeathTimer > 0) {
								waitDeathTimer -= Time.deltaTime;
						} else {
								waitDeathTimer = 0;
								// isFading makes the shader swap happen only once, and from then
								// on it also lets bodyFadeTime count down.
								if (!isFading) {
										gunMesh.material.shader = deadShader;
										enemyMesh.material.shader = deadShader;
										if (headMesh != null) {
												headMesh.material.shader = deadShader;	
										}
										isFading = true;
								}
						}

						if (isFading) {
								if (bodyFadeTime > 0) {
										bodyFadeTime -= Time.deltaTime;
								} else {
										bodyFadeTime = 0;
										Destroy (this.gameObject);
										return;
								}
						}
						if (headMesh != null) {
								// Written on every dead frame, including the wait. During the wait
								// bodyFadeTime is still at its full value, so alpha stays at 1
								// until fading starts.
								headMesh.material.color = new Color (1, 1, 1, fadeFactor * bodyFadeTime);
						}
						enemyMesh.material.color = new Color (1, 1, 1, fadeFactor * bodyFadeTime);
						gunMesh.material.color = new Color (1, 1, 1, fadeFactor * bodyFadeTime);

				}
		}

		public bool makeRagDoll ()
		{
			mainParent.enabled = false;
			head.enabled = false;
			anim.enabled = false;
			foreach (Rigidbody ragdollComp in ragdollComps) {
				// Turning kinematic off lets gravity and collisions drive each bone instead of the
				// disabled animator.
				ragdollComp.isKinematic = false;
			}

			// deadBodies comes from Start, so a scene without an object tagged DeadBodies fails
			// here.
			transform.parent = deadBodies.transform;
			Destroy (mainParent.gameObject);
			isDead = true;
			
			return true;
			
		}
}
