public static class Tools
{
	/// <summary>
	/// Puts the screen's texts into the player's language. The game ships its texts in the one
	/// language they are written in and holds no translations, so every text stays as written.
	/// </summary>
	public static void TranslateText()
	{
	}
}
