/*
 * Caches the Animator for the first campaign panel and holds hashed full-path state names;
 * TextureController calls loadAnimation and stopanimation on it.
 */
using UnityEngine;

public class compaign1Animation : MonoBehaviour {
	private Animator anim;
	
	public int incoming    = Animator.StringToHash("Base Layer.Compaign1incoming");
	public int outgoing    = Animator.StringToHash("Base Layer.Compaign1outgoing");
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	public void loadAnimation(){
	
	}
	public void stopanimation(){
	

	}
}
