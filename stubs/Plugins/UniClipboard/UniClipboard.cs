// Stand-in for UniClipboard (the small clipboard plug-in, global static class): SetText puts the text on the
// clipboard, which here is kept in the process.
public static class UniClipboard
{
	static string clipboard;

	public static void SetText(string str) { clipboard = str; }
}
