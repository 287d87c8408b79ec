// Stand-in for the audio manager plug-in (DarkTonic.MasterAudio): the game names its namespace (ChangeLanguage's
// using) but calls none of its members, so the class is empty.
namespace DarkTonic.MasterAudio
{
	public class MasterAudio : UnityEngine.MonoBehaviour
	{
	}
}
