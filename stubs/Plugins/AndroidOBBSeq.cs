// Stand-in for the Android expansion-file (OBB) download step: there is no expansion file to fetch,
// so the step is always finished.
public static class AndroidOBBSeq {
	public static bool IsEnd() { return true; }
}
