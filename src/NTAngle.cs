using UnityEngine;
using System;

// 角度型構造体
[System.Serializable]
public struct NTAngle {

	// メンバ
	public float angle;			// 角度値(浮動小数点)
	
	// コンストラクタ
	public NTAngle(float fa) {
		angle = fa;
	}

	// 値を設定
	public void AngleSet(float fa) {
		angle = fa;

		// 座標系を0～360°に合わせる
		if (angle < 0.0f) {
			// A single +360 only normalises angles down to -360; lower values stay negative.
			angle += 360.0f;
		}

	}

	// 角度から探索方向を取得
	public int AngleDirCheck(int dirBit) {

		// The result is -1 when the angle's quadrant has its bit cleared in dirBit, even if
		// another bit is set. The boundaries at 180, 270, 0 and 90 belong to the first matching
		// range in this order.
		int d = -1;

		if (angle >= 180.0f && angle <= 270.0f && (dirBit & 1) > 0) {		// 西 or 南西
			d = 0;
		}
		else if (angle > 270.0f && angle < 360.0f && (dirBit & 2) > 0) {	// 北西 or 西
			d = 1;
		}
		else if (angle >= 0.0f && angle <= 90.0f && (dirBit & 4) > 0) {		// 北 or 北東
			d = 2;
		}
		else if (angle > 90.0f && angle < 180.0f && (dirBit & 8) > 0) {	// 東 or 南東
			d = 3;
		}

		return d;
	}

}
