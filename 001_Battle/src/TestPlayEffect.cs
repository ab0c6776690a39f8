using UnityEngine;

public class TestPlayEffect : MonoBehaviour {
	public GameObject _obj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (Input.GetKeyDown(KeyCode.Space))
	    {
	        // One copy per key press, at this object's position with no rotation.
	        Instantiate(_obj, transform.position, Quaternion.identity);
	    }
	}
}
