/*
 * Caches the Animator for the third campaign panel and provides the loadAnimation and
 * stopanimation calls TextureController makes when settings open.
 */
using UnityEngine;

public class compaign3Animation : MonoBehaviour {
	private Animator anim;

	int incoming    = Animator.StringToHash("Base Layer.Compaign3incoming");
	int outgoing    = Animator.StringToHash("Base Layer.Compaign3outgoing");
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	public void loadAnimation(){
		
	}
	public void stopanimation(){
		
	}
}
