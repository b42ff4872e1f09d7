// Stand-in for the AdMob wrapper (AndroidAdMob.cs of the Melletia SDK). No network: no ad is ever
// received and every request ends failed.
public static class AndroidAdMob {
	public const int TOP    = 1;
	public const int BOTTOM = 2;
	public const int LEFT   = 4;
	public const int CENTER = 8;
	public const int RIGHT  = 16;

	private static bool s_created;

	public static void Create(int pos, int size, string publisher_id) { s_created = true; }

	public static void Visible() { }

	public static void InVisible() { }

	public static int Recieve() { return 0; }

	public static int Failed() { return s_created ? 1 : 0; }
}
