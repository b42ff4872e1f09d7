using UnityEngine;

public class MovieTex : MonoBehaviour
{
		private bool next = false;
		private string movie_url = "/Movie/OP.mp4";
		
		void Awake ()
		{
		}
	
		// Use this for initialization
		void Start ()
		{
				var path = "Movie/OP.mp4";
		
				Handheld.PlayFullScreenMovie (path, Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (next == false) {
						Sequence.NextScene ();
						next = true;
				}
		}
	
		void OnFinished (MobileMovieTexture sender)
		{
		
				Sequence.BossNextScene ();
		}
}
