using UnityEngine;

/// <summary>
/// Sits on the object "Menu"; StageButton and ButtonManager hold it, and call none of its members.
/// </summary>
public class menuManager : MonoBehaviour {
}
