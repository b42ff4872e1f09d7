/*
 * Shows a movie and then hands control to Sequence: a MobileMovieTexture's finish event, or the
 * skip button, picks the next step by scene name, while without one a full-screen handheld movie
 * plays and NextScene follows.
 */
using UnityEngine;

public class MovieTex : MonoBehaviour
{
		private bool next = false;
		private string movie_url = "/Movie/OP.mp4";
		private MobileMovieTexture m_Movie = null;
		
		void Awake ()
		{
				//ボス演出・エンディングのムービーテクスチャ
				m_Movie = GetComponent<MobileMovieTexture> ();
				if (m_Movie != null) {
						m_Movie.onFinished += OnFinished;
						next = true;
				}
		}
	
		// Use this for initialization
		void Start ()
		{
				if (m_Movie != null) {
						return;
				}
				var path = "Movie/OP.mp4";
		
				Handheld.PlayFullScreenMovie (path, Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
	
		// Update is called once per frame
		void Update ()
		{
				// Reached only when Awake found no movie texture.
				if (next == false) {
						Sequence.NextScene ();
						next = true;
				} else if (m_Movie != null && SkipBtnUI.IsBtnTouch ()) {
						m_Movie.Stop ();
						OnFinished (m_Movie);
						// Cleared so the skip branch fires only once.
						m_Movie = null;
				}
		}
	
		void OnFinished (MobileMovieTexture sender)
		{
				if (Application.loadedLevelName == "EDMovie") {
						Sequence.EDMovieEnd ();
				} else if (Application.loadedLevelName == "GameClear") {
						Sequence.Title (0);
				} else {
						Sequence.BossNextScene ();
				}
		}
}
