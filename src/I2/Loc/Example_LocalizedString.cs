using UnityEngine;
using I2.Loc;

namespace I2.Loc
{
public class Example_LocalizedString : MonoBehaviour
{
	public LocalizedString _MyLocalizedString;
	
	public string _NormalString;
	
	[TermsPopup("")]
	public string _StringWithTermPopup;


	public void Start ()
	{
        _MyLocalizedString = "Term1";

        Debug.Log( _MyLocalizedString ); //Prints the translation of the term "Term1"

        _MyLocalizedString = "Term2";

        string text = _MyLocalizedString;

		Debug.Log(text );  //Prints the tranalation of the term "Term2"

	}
}
}
