using UnityEngine;

/// <summary>
/// Holds no behaviour; Awake is empty.
/// </summary>
public class Test_MonsterBehaviour : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{}
	
}
