/*
 * Hierarchy helpers for GameObjects: destroying all children, running an action over a subtree,
 * and searching up or down for components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtensions
{
    /* EXTENSIONS */

    public static void DestoryAllChildGameObject(this GameObject go)
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same while this
        // loop runs.
        for(int i = go.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(go.transform.GetChild(i).gameObject);
        }
    }

    public static void RunOnChildRecursive(this GameObject go, Action<GameObject> action)
    {
        if (go == null) {
            return;
        }
        // The result includes go itself, so the action runs on it too; this overload skips
        // inactive descendants.
        var transforms = go.GetComponentsInChildren<Transform>();
        foreach(Transform t in transforms) {
            action(t.gameObject);
        }
    }

    public static T GetComponentInParentRecursive<T>(this GameObject go) where T : class
    {
        T result = go.GetComponentInParent<T>();
        if (result != null) {
            return result;
        } else {
            if (go.transform.parent != null) {
                return go.transform.parent.gameObject.GetComponentInParentRecursive<T>();
            } else {
                return null;
            }
        }
    }

    public static T GetComponentInChildrenRecursive<T>(this GameObject go) where T : class
    {
        // If go's subtree has no match, the search repeats from the parent, so the result can come
        // from a sibling subtree of any ancestor; past the root it returns null.
        T result = go.GetComponentInChildren<T>();
        if (result != null) {
            return result;
        } else {
            if (go.transform.parent != null) {
                return go.transform.parent.gameObject.GetComponentInChildrenRecursive<T>();
            } else {
                return null;
            }
        }
    }

	public static void GetAllComponentsInChildren<T>(this GameObject go, ref List<T> list)
		where T : Component
	{
		// Depth-first, with each parent before its children; go itself is excluded, and results
		// are appended without clearing the list.
		for (int i = 0; i < go.transform.childCount; i++) {
			Transform child = go.transform.GetChild(i);
			T comp = child.GetComponent<T>();
			if (comp != null) {
				list.Add(comp);
			}
			child.gameObject.GetAllComponentsInChildren(ref list);
		}
	}
}
