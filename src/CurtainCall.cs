/*
 * Holds the object's Animator, fetched once in Awake, and its appear and disappear order numbers,
 * which CurtainCallSystem uses to group, sort and index timing data.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class CurtainCall : MonoBehaviour
{
    Animator _animator;
    [SerializeField] int _appearOrder;
    [SerializeField] int _disappearOrder;

    public Animator Anim { get { return _animator; } }
    public int AppearOrder { get { return _appearOrder; } set { _appearOrder = value; } }
    public int DisappearOrder { get { return _disappearOrder; } set { _disappearOrder = value; } }

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }
}
