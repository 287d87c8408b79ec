// Stand-in for the right-to-left text plug-in (ArabicSupport): the game names its namespace (GUIManager's using)
// but calls none of its members, so the class is empty.
namespace ArabicSupport
{
	public static class ArabicFixer
	{
	}
}
