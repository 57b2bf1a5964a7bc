public static class Tools
{
	public static void TranslateText()
	{
	}
}
