// Stand-in for the iOS background fetch plug-in: there is no background fetch here.
public static class iOSBackFetch {
	public static void Setup() { }
}
