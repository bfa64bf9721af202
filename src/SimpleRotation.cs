/*
 * Rotates or swings the object each frame once SetStart(true) is called. Left and Right spin about
 * Y at time degrees per second. PanLR and PanUD swing the Y or X angle from 0 to angles and back,
 * each leg lasting time seconds with sine easing. PanLRUD does nothing.
 */
using UnityEngine;


/// <summary>
/// Simple rotation.
/// リズミカルなイージング回転バージョン
/// </summary>
public class SimpleRotation : MonoBehaviour
{

	public enum SimpleRotationType{
		Left,
		Right,
		PanLR,
		PanUD,
		PanLRUD,
	}

	public float time = 1;
	public float angles = -45;
	public SimpleRotationType switchw;

	private float timeCount = 0;
	private bool flip = false;

	public bool IsStarted;

	// Use this for initialization
	void Awake ()
	{
		
	}

	void Start ()
	{
		timeCount = 0;
		flip = false;
	}

	public void SetStart( bool s ){
		IsStarted = s;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( !IsStarted ){
			return;
		}

		switch( switchw ){
		case SimpleRotationType.Left:
			this.transform.Rotate (Vector3.up * time * Time.deltaTime);
			break;
		case SimpleRotationType.Right:
			this.transform.Rotate (-Vector3.up * time * Time.deltaTime);
			break;
		case SimpleRotationType.PanLR:
			// The leg switches before deltaTime is added, so the frame that passes time still
			// draws t clamped to 1. With time 1 and angles -45, a leg runs from 0 to -45 before
			// flip reverses it.
			if( timeCount > time ){
				timeCount = 0;
				flip = !flip;
			}
			timeCount += Time.deltaTime;
			float t = timeCount / time;
			if(1<t){
				t = 1;
			}

			float tt = EasingUtil.Easing.EaseInOut(t, EasingUtil.EasingType.Sine );
			float _angles = !flip ? Mathf.Lerp(0, angles, tt) : Mathf.Lerp(angles, 0, tt);
			this.transform.localEulerAngles = new Vector3( this.transform.localEulerAngles.x, _angles, this.transform.localEulerAngles.z );
			break;
		case SimpleRotationType.PanUD:
			// Shares timeCount and flip with PanLR, so switching mode mid-swing continues the
			// current leg.
			if( timeCount > time ){
				timeCount = 0;
				flip = !flip;
			}
			timeCount += Time.deltaTime;
			float t2 = timeCount / time;
			if(1<t2){
				t2 = 1;
			}
			
			float tt2 = EasingUtil.Easing.EaseInOut(t2, EasingUtil.EasingType.Sine );
			float _angles2 = !flip ? Mathf.Lerp(0, angles, tt2) : Mathf.Lerp(angles, 0, tt2);
			this.transform.localEulerAngles = new Vector3( _angles2, this.transform.localEulerAngles.y, this.transform.localEulerAngles.z );
			break;
		case SimpleRotationType.PanLRUD:
			break;
		}
	}

}
