/*
 * Fades a dead character's skinned mesh out and then destroys its parent object. EnableFading
 * schedules StartFading five seconds later, which swaps in deadShader and sets startFading. Update
 * then lowers alpha linearly over bodyFadeTime.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour {

    public SkinnedMeshRenderer smRenderer;
    public Shader deadShader;
    private float bodyFadeTime= 5;
    private float fadeFactor= 2;
    public bool startFading;

    // Use this for initialization
    void Start () {
        smRenderer = GetComponent<SkinnedMeshRenderer>();
        // fadeFactor becomes 1/5 = 0.2, so alpha equals the remaining time times 0.2; with 2.5 s
        // left it is 0.5.
        fadeFactor = 1 / bodyFadeTime;
    }
	
	// Update is called once per frame
	void Update () {
        if (startFading)
        {
            if(bodyFadeTime > 0)
            {
                bodyFadeTime -= Time.deltaTime;
                smRenderer.material.color = new Color(1,1,1, fadeFactor*bodyFadeTime);
            }
            else
            {
                bodyFadeTime = 0;
                Destroy(transform.parent.gameObject);
            }
        }
	}

    public void EnableFading()
    {
        Invoke("StartFading", 5);
    }

    private void StartFading()
    {
        smRenderer.material.shader = deadShader;
        startFading = true;
    }
}
