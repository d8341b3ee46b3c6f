namespace Velterel.Model
{
	public enum Challenge
	{
		NameTrivia,
		SoundTrivia,
		Puzzle
	}
}
