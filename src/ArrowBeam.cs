/*
 * Projectile that unparents itself, is pushed forward with speed and is destroyed after
 * destroyTime. Each frame it sweeps its rigidbody ahead by dist and behind by backDist. A sweep
 * hit or a collision damages an Enemy with the strength of the player's current class when
 * hitPlayer is false, or damages the player by Damage when hitPlayer is true. Any other surface
 * spawns the dust prefab, if one is set. Each of these outcomes destroys the projectile. Whether
 * the rigidbody uses gravity picks the second argument passed to TakeHit.
 */
using UnityEngine;

public class ArrowBeam : MonoBehaviour
{
	public float speed = 100;
	public float Damage = 1;
    public float dist = 1;
	public GameObject m_SparkPrefab;
    public GameObject m_DustPrefab;
	
	public bool fire;
	bool canHit = true;
	
	PlayerClass player;
	
	public bool hitPlayer;
	public float destroyTime = 10;
	
	public float backDist = 1;
	
	// Use this for initialization
	void Start() {
		transform.parent = null;
		player = GameObject.Find("_Game").GetComponent<PlayerClass>();
		rigidbody.AddForce(transform.forward * speed);
		Destroy(gameObject,destroyTime);
		
		// Unless it targets the player, the projectile starts at one of two tagged objects, chosen
		// by fire.
		if(!hitPlayer){
		if(!fire){
			transform.position = GameObject.FindWithTag("Dildo").transform.position;
		}
		
		if(fire){
			transform.position = GameObject.FindWithTag("Dildo2").transform.position;
		}
		}
	}
		
  void Update() {
    RaycastHit hit;

    // Both sweeps write into the same hit, so a surface found behind within backDist is handled
    // the same way as one ahead.
    if (rigidbody.SweepTest(transform.forward, out hit, dist) || rigidbody.SweepTest(-transform.forward, out hit, backDist)) {
      Quaternion slideRotation = Quaternion.LookRotation(hit.normal);
	  
	  if(hit.transform.tag == "Enemy" && !hitPlayer){
		  if(hit.transform.GetComponent<Enemy>().health > 0 && !rigidbody.useGravity){
			  hit.transform.GetComponent<Enemy>().TakeHit(player.things[player.myClass].strength,false,true,false);
		  }else if(hit.transform.GetComponent<Enemy>().health > 0 && rigidbody.useGravity){
			  hit.transform.GetComponent<Enemy>().TakeHit(player.things[player.myClass].strength,true,true,false);
		  }
		  
		  Destroy(gameObject);
	  }else if(hit.transform.tag == "Player" && hitPlayer){
		  player.hit(Damage,true);
		  Destroy(gameObject);
		  
	  }else if (m_DustPrefab){
    // Clearing canHit stops OnCollisionEnter from damaging an enemy if a collision arrives before
    // the destroy takes effect.
    canHit = false;
    Instantiate(m_DustPrefab, hit.point, slideRotation);
    Destroy(gameObject);
	  }
    }
  }
    void OnCollisionEnter(Collision other){
		if(other.transform.tag == "Enemy" && canHit && !hitPlayer){
			
			if(other.transform.GetComponent<Enemy>().health > 0 && !rigidbody.useGravity){
			  other.transform.GetComponent<Enemy>().TakeHit(player.things[player.myClass].strength,false,true,false);
		  }else if(other.transform.GetComponent<Enemy>().health > 0 && rigidbody.useGravity){
			  other.transform.GetComponent<Enemy>().TakeHit(player.things[player.myClass].strength,true,true,false);
		  }
			  
			Destroy(gameObject);
		}
		
		if(other.transform.tag == "Player" && hitPlayer){
			if(player.currentHP > 0){
				player.hit(Damage,true);
			}
			Destroy(gameObject);
		}
		
		if (m_DustPrefab){
			Instantiate(m_DustPrefab, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
    }
}
