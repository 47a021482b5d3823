// Stand-in for Boo.Lang, which no registry serves: MainGame.cs and MainGame_2Players.cs import the
// namespace and use nothing in it, so it holds one empty type that makes the namespace exist.
namespace Boo.Lang
{
	public static class Namespace
	{
	}
}
