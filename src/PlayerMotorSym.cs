using UnityEngine;

/// <summary>
/// Motor of a symbol encounter enemy; ActSymbolEncountControl keeps a field of this type.
/// </summary>
public class PlayerMotorSym : MonoBehaviour
{
}
