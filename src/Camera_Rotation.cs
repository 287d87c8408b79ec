/*
 * Declares camera rotation settings on a TouchLogic subclass; Start and the three touch handlers
 * have empty bodies.
 */
using UnityEngine;

public class Camera_Rotation : TouchLogic {

    public Transform player;
    private float pitch;
    private float yaw;
    private Vector3 oRotation;
    public float rotateSpeed = 100f;
    public int invertPitch = 1;
    
    void Start() 
	{
    }

     void OnTouchBegan() {
     }
     public void OnTouchMoved() {
     }
     private void OnTouchEndedAnywhere() {
     }
}
