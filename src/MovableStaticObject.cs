/*
 * Stays static until it is first hit. The first collision adds a Rigidbody with the set mass, and
 * the flag stops later collisions from adding another one.
 */
using UnityEngine;

public class MovableStaticObject : MonoBehaviour
{

    [SerializeField] private int _mass;

    private bool _isMoved;

    void OnCollisionEnter(Collision coll)
    {
        if (_isMoved) return;

        var rigid = gameObject.AddComponent<Rigidbody>();
        rigid.mass = _mass;

        _isMoved = true;
    }
}
