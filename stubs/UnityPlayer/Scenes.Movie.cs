// The movie scenes: "OpMovie" (the OP, full screen), the boss intros "<Boss>_RT", "BossMovie",
// "EDMovie" and "GameClear" (each a movie on a texture with a skip button).
using UnityEngine;

namespace UnityPlayer {
	public static partial class Scenes {
		static readonly string[] Movies = { "Genbu_RT", "Byakko_RT", "Seiryu_RT", "Suzaku_RT", "Onmyouji_RT", "BossMovie", "EDMovie", "GameClear" };

		static void RegisterMovies() {
			Host.RegisterScene("OpMovie", BuildOpMovie);
			foreach (string name in Movies) {
				string movie = name;
				Host.RegisterScene(movie, () => BuildMovie(movie));
			}
		}

		static void BuildOpMovie() {
			UI();
			new GameObject("MovieTex").AddComponent<MovieTex>();
		}

		static void BuildMovie(string name) {
			UI();
			GameObject movie = new GameObject("Movie");
			movie.AddComponent<MobileMovieTexture>().m_path = "Movie/" + name + ".ogv";
			movie.AddComponent<MovieTex>();

			GameObject skip = new GameObject("SkipBtnUI");
			skip.AddComponent<SkipBtnUI>().skipbtn_prefab = Prefab("Prefab/UI/SkipBtn");
			GameObject colli = Child(skip, "btn_colli");
			colli.layer = UILayer;
			colli.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.2f, 0.5f);
		}
	}
}
