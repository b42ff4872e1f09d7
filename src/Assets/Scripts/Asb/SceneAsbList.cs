/*
 * Holds the manual bundle lists indexed as [stage][area]: three stages with two, three and three
 * areas, and every list is empty.
 */
using UnityEngine;

public class SceneAsbList {
	//要マニュアル
	public static AsbLoadSupport.AsbList [][][] ManualList = {
		new AsbLoadSupport.AsbList[][]{
			new AsbLoadSupport.AsbList[]{},new AsbLoadSupport.AsbList[]{}
		},
		new AsbLoadSupport.AsbList[][]{
			new AsbLoadSupport.AsbList[]{},new AsbLoadSupport.AsbList[]{},new AsbLoadSupport.AsbList[]{}
		},
		new AsbLoadSupport.AsbList[][]{
			new AsbLoadSupport.AsbList[]{},new AsbLoadSupport.AsbList[]{},new AsbLoadSupport.AsbList[]{},
		},
	};	

}
