using UnityEngine;

public class StripAnimSpeed : MonoBehaviour
{
		public float speed;
		// Use this for initialization
		void Start ()
		{
				GetComponent<Animator>().speed = speed;
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}
