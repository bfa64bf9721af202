/*
 * Turns three clock graphics to show the game turn's time. Each frame it reads the turn time
 * array, and only when a value has changed does it rotate the long and short hands and the back
 * dial.
 */
using CoreSystem;
using UnityEngine;

public class SideMenuClockHandler : ComponentsControlBase 
{
	/// <summary>
	/// The dial and hand transforms are rotated about z; SetControlComponents fills any that are
	/// unset, using the child names "back", "short" and "long".
	/// </summary>
	public RectTransform		CBack;
	public RectTransform		CShort;
	public RectTransform		CLong;

	// ***************************
	public override void ResetControlComponents()
	{
		// The fields are cleared first so that SetControlComponents resolves all three again
		// instead of keeping the old references.
		this.CBack	=	null;
		this.CShort	=	null;
		this.CLong	=	null;
		SetControlComponents();
	}
	public override void SetControlComponents()
	{
		this.CBack	=	this.CheckComponents(this.CBack, "back");
		this.CShort	=	this.CheckComponents(this.CShort, "short");
		this.CLong	=	this.CheckComponents(this.CLong, "long");
	}
	// ***************************
	private	double[] inTime = new double[]{-1,-1,-1,-1};

	// Use this for initialization
	void Start ()
	{
		updateStatus( );
	}
	
	// Update is called once per frame
	void Update ()
	{
		updateStatus( );
	}

	public void updateStatus( )
	{
		if( inTime == null ) {
			return;
		}
		double[] tm = gameDatas.Instance.userData.GameData.turn.GetTime();
		if( inTime[0]!=tm[0] || inTime[1]!=tm[1] || inTime[2]!=tm[2] || inTime[3]!=tm[3] ) {

			inTime = tm;
			// Slot 2 is shown on a 60 scale and slot 1 on a 12 scale. For example, 15 gives -90
			// degrees on the long hand, and 3 gives -90 on the short hand.
			TimeSet( CLong, inTime[2], 60 );
			TimeSet( CShort, inTime[1], 12 );

			Vector3 v3 = CBack.localEulerAngles;
			// The base angle is -270 when slot 3 is 1 and -450 otherwise. Slot 4 then adds a
			// further -180 per unit, so slot 3 = 0 and slot 4 = 1 give -630.
			if( inTime[3]==1 ) {
				v3.z = -270;
			} else {
				v3.z = -360 - 90;
			}
			v3.z += -180 * (float)inTime[4];
			CBack.localEulerAngles = v3;
		}
	}

	/// <summary>
	/// Sets the z rotation to the fraction mm/m of a full clockwise turn and leaves x and y as they
	/// were.
	/// </summary>
	private void TimeSet( RectTransform rt, double mm, float m )
	{
		Vector3 v3 = rt.localEulerAngles;
		v3.z = -360 * ((float)mm/m);
		rt.localEulerAngles = v3;
	}
}
