// Stand-in for the Melletia ad SDK settings: the kinds of ad in the server's rotation.
public class MelletiaAdConf {
	public enum eAdType {
		ADMOB, IAD, MELLETIA,
	}

	public class AdType {
		public eAdType ad_type;
		public float time_sec;
	}
}
