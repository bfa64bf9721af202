using UnityEngine;

namespace EasingUtil {
	//イージングの方向性候補
	public enum EasingMoveType
	{
		EaseIn, // 変化が徐々に増えていく　＝　加速する
		EaseOut, //変化が徐々に減る　＝　減速する
		EaseInOut, //変化が緩やかに変わっていく　＝　加速しながら、後半は減速する
	}

	//イージングの種類候補
	public enum EasingType {
		Step,
		Linear,
		Sine,
		Quadratic,
		Cubic,
		Quartic,
		Quintic,
	}
}
