/*
 * Shows and hides the second campaign panel by playing its incoming or outgoing Animator state by
 * name; the hashed fields hold those states' full paths.
 */
using UnityEngine;

public class compaign2Animation : MonoBehaviour {
	private Animator anim;
	
	public int incoming    = Animator.StringToHash("Base Layer.Compaign2incoming");
	public int outgoing    = Animator.StringToHash("Base Layer.Compaign2outgoing");
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	public void loadAnimation(){
		
		anim.Play("Compaign2incoming");
		
	}
	public void stopanimation(){
		
		anim.Play("Compaign2outgoing");
		
	}
}
