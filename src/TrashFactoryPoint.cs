using UnityEngine;

/// <summary>
/// Placeholder marker component with no behaviour of its own.
/// </summary>
public class TrashFactoryPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
