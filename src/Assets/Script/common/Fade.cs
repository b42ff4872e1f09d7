/*
 * Fades this object's material alpha over about one second of Time.deltaTime: from 0 up to 1 when
 * fadeout is set, and from 1 down to 0 otherwise. Nothing runs until FadeStart is true; Start sets
 * it when auto is on. On reaching the end, Update sets FadeEnd and clears FadeStart. While paused,
 * alpha is held but still written to the material.
 */
using UnityEngine;

public class Fade : MonoBehaviour {
	
	public bool auto;
	public bool fadeout;

	private float alpha = 0.0f;
	private float fadeSpeed = 1.0f;
	private float stop = 0.0f;
	private bool pause = false;
	private Material m_mat;

	public bool FadeStart { 
		get;
		set;
	}
	
	public bool FadeEnd { 
		get;
		set;
	}
	/********************************************************
	 *  フェードイン処理（もし二重起動したらおかしくなります）
	 ********************************************************/
	public void Pause()
	{
		pause = true;
	}
	public void ReStart()
	{
		pause = false;
	}
	
	/****************
	 * 　初期処理
	 ****************/
	public void Awake()
	{
		MeshRenderer tRenderer = this.gameObject.GetComponent<MeshRenderer>();
		m_mat = tRenderer.material;
		if( fadeout ){
			alpha = 0.0f;
			stop = 1.0f;
		}else{
			alpha = 1.0f;
			stop = 0.0f;
		}
		pause = false;
		FadeStart = false;
		FadeEnd = false;
	}
	/****************
	 * 　初期処理
	 ****************/
	public void Start(){
		if( fadeout ){
			alpha = 0.0f;
			stop = 1.0f;
		}else{
			alpha = 1.0f;
			stop = 0.0f;
		}
		if( auto ){
			FadeStart = true;
		}
	}

	/***************************
	 * 　毎フレームの処理
	 ***************************/
	public void Update()
	{
		if( !FadeStart ){
			return;
		}
		if( !pause ){
			if( fadeout ){
				alpha += fadeSpeed * Time.deltaTime;			
				if( alpha >= 1.0f ){	//stop
					alpha = 1.0f;
					// Only Awake clears FadeEnd, so it stays true after a fade has finished.
					FadeEnd = true;
					FadeStart = false;
				}
			}else{
				alpha -= fadeSpeed * Time.deltaTime;			
				if( alpha <= 0.0f ){	//stop
					alpha = 0.0f;
					FadeEnd = true;
					FadeStart = false;
				}
			}
		}
		Color col = m_mat.color;
		col.a = alpha;
		m_mat.color = col;
	}
}
