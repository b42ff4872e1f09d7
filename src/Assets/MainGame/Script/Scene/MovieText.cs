using UnityEngine;

public class MovieText : MonoBehaviour
{
	
		private tk2dTextMesh mTextMesh;

		/// <summary>
		/// テキストボックスの座標指定
		/// </summary>
		/// <param name="x">X.</param>
		/// <param name="y">The y coordinate.</param>
		public void SetPosition (float x, float y)
		{
				// Only x and y are replaced; the existing z is kept.
				Vector3 pos = transform.localPosition;

				pos.x = x;
				pos.y = y;
				transform.localPosition = pos;
		}

		/// <summary>
		/// テキスト指定
		/// </summary>
		/// <param name="text">Text.</param>
		public void SetText (string text)
		{
				// Text goes through UIMgr on this GameObject, not through the cached text mesh.
				UIMgr.SetText (this.gameObject, text);
		}
	
		// Use this for initialization
		void Awake ()
		{
				mTextMesh = gameObject.GetComponent<tk2dTextMesh> ();
		}
	
		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
		}
}
