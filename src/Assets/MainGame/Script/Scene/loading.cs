using UnityEngine;

public class loading : MonoBehaviour
{
		private int mState;
		private float mTim;
	
		// Use this for initialization
		void Start ()
		{
				mState = 0;
	
		}
	
		// Update is called once per frame
		void Update ()
		{
				// Nothing shown changes mState from 0, and neither case does any work.
				switch (mState) {
				case 0:
						break;
				
				case 1:
						break;
				}
	
		}
}
