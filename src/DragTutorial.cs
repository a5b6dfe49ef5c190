/*
 * Fires the Animator's Next trigger when a left-click pressed this frame raycasts from the main
 * camera onto a layer-0 collider within 100 units.
 */
using UnityEngine;

public class DragTutorial : MonoBehaviour
{
    Animator _animator;
    bool _isNext;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void CheckToNextPhase()
    {
        RaycastHit hit;

        if (!_isNext)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f, 1))
                {
                    _animator.SetTrigger("Next");
                }
            }
        }
    }
}
