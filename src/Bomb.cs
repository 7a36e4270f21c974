/*
 * Thrown bomb that explodes after a random fuse. It also explodes early when explodeImpact is set
 * and it touches the object named _Player or anything on layer 30. The explosion hides the sprite
 * and damages whatever is within 3.5 units on the included layers. It then plays the child
 * particles and sound and shuts itself down.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
	PlayerClass player;
	
	public bool hitboth;
	
	public float damage = 10;
	public float delayTime = 5;
	
	public float speed = 100;
	
	public bool explodeImpact = true;
	
	void Start () {
		player = GameObject.Find("_Game").GetComponent<PlayerClass>();
		// The fuse lies between delayTime and three times delayTime; with the default of 5, that
		// is 5 to 15 seconds.
		delayTime = Random.Range(delayTime,delayTime*3);
		Invoke("Explode",delayTime);
		rigidbody.AddForce(transform.forward*speed);
	}
	
	void Update () {
		rigidbody.useGravity = true;
		
		RaycastHit hit;
		if(rigidbody.SweepTest(transform.forward,out hit,1) && hit.transform.name == "_Player" && explodeImpact){
			Explode ();
		}
	}
	
	void Explode(){
		GetComponent<SpriteRenderer>().enabled = false;
		// Enemies are only damaged when hitboth is set, while the player check below always runs.
		if(hitboth){
			Collider[] colo = Physics.OverlapSphere(transform.position,3.5f,LayerMaskHelper.OnlyIncluding(new int[] {25}));
			foreach (Collider c in colo){
				c.GetComponent<Enemy>().TakeHit(damage,false,true,false);
			}
		}
		
		Collider[] col = Physics.OverlapSphere(transform.position,3.5f,LayerMaskHelper.OnlyIncluding(new int[] {30}));
		// player.hit runs once for each matching collider found in the sphere.
		foreach (Collider c in col){
			player.hit(damage,true);
		}
		
		GetComponentInChildren<ParticleSystem>().Play ();
		GetComponentInChildren<AudioSource>().Play ();
		
		rigidbody.useGravity = false;
		// The fuse is cancelled and the rest disabled so nothing triggers a second explosion. The
		// object stays 2 seconds for the particles and sound.
		CancelInvoke("Explode");
		collider.enabled = false;
		enabled = false;
		Destroy(gameObject,2);
	}
	
	void OnCollisionEnter (Collision other) {
		if(other.gameObject.layer == 30 && explodeImpact){
			Explode ();
		}
	}
}
