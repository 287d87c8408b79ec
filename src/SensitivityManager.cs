/*
 * Keeps the aim sensitivity value, a slider and the PlayerPrefs key Sensitivity in step. Start
 * loads the saved value when one exists, otherwise keeps the inspector default, and pushes it into
 * the slider. saveSensitivity reads the slider back and saves it immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensitivityManager : MonoBehaviour {

	public float sensitivity = 3.21f;
	public Text sensLabel;
	public Slider senSlider;
	private static SensitivityManager instance = null;

	public static SensitivityManager Instance
	{   
		get 
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start () {
		if(!PlayerPrefs.HasKey("Sensitivity"))
		{
			UpdateSensitivity();
		}else
		{
			sensitivity = PlayerPrefs.GetFloat("Sensitivity");
			UpdateSensitivity();
		}
		
	}

	void UpdateSensitivity(){
		// The slider clamps the value to its own min and max, so a saved value outside that range
		// shows as the nearest end.
		senSlider.value = sensitivity;
	}
	// Update is called once per frame
	void Update () {
	
	}

	public void saveSensitivity(){
		sensitivity = senSlider.value;
		PlayerPrefs.SetFloat("Sensitivity",sensitivity);
		PlayerPrefs.Save();
	}
}
