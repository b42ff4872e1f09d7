/*
 * Detects a quick vertical swipe of the mouse or primary touch and reports its direction for one
 * frame.
 */
using UnityEngine;

public class SwipeMgr : MonoBehaviour
{
	public static SwipeMgr instance;

	float comfortZone = 960.0f;
	float minSwipeDist = 80.0f;
	float maxSwipeTime = 0.5f;

	float startTime;
	Vector3 startPos;
	bool couldBeSwipe;
	public float swipeDirection = 0.0f;

	public static float GetSwipeDirection(){ return instance.swipeDirection; }
	//-------------------------------

	void Awake()
	{
		// GetSwipeDirection reads this instance, so a SwipeMgr must exist in the scene.
		instance = gameObject.GetComponent<SwipeMgr>();
	}
	
	void Start()
	{
	}

	void Update()
	{	
		swipeDirection = 0f;
		Vector3 curPos = Input.mousePosition;
		
		if( Input.GetMouseButtonDown(0))
		{
			couldBeSwipe = true;
			startPos = curPos;
			startTime = Time.time;
		}
		else if( Input.GetMouseButton(0))
		{
			if( Mathf.Abs(curPos.x - startPos.x) > comfortZone)
			{
				couldBeSwipe = false;
			}
		}
		else if( Input.GetMouseButtonUp(0) )
		{
			float deltaTime = Time.time - startTime;
			float dist = (curPos - startPos).magnitude;
			
			// A swipe needs a release within 0.5 seconds, more than 80 pixels of travel, and
			// horizontal drift never beyond 960 pixels. Mathf.Sign gives +1 for upward or zero
			// vertical travel and -1 for downward.
			if( couldBeSwipe && (deltaTime < maxSwipeTime) && (dist > minSwipeDist))
			{
				swipeDirection = Mathf.Sign(curPos.y - startPos.y);
			}
			couldBeSwipe = false;
		}
	}
}
