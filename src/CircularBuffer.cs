using UnityEngine;

/// <summary>
/// Only holds empty Start and Update methods, so it has no behaviour.
/// </summary>
public class CircularBuffer : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
