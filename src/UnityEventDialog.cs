using UnityEngine.Events;

/// <summary>
/// Dialog answer event: true for Yes or OK, false for No.
/// </summary>
[System.Serializable]
public class UnityEventDialog : UnityEvent<bool>
{
}
