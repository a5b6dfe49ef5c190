/*
 * Value pair of a position and a rotation; Identity gives the zero position with no rotation.
 */
using UnityEngine;

public struct PR {

    public Vector3 _position;
    public Quaternion _rotation;

    public PR(Vector3 pos, Quaternion rot) {

        _position = pos;
        _rotation = rot;
    }

    static public PR Identity => new PR(Vector3.zero, Quaternion.identity);
}
