/*
 * Extension methods on Transform that replace one axis of world position, world rotation (as Euler
 * angles) or local scale, find or change a transform's place among its parent's children, and
 * collect components from its children. Each single-axis setter reads the current vector, changes
 * one field and writes the whole vector back through the matching whole-vector setter.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformPlus
{
    public static void SetPosition(this Transform transform, Vector3 position)
    {
        transform.position = position;
    }
    
    public static void SetPositionX(this Transform transform, float value)
    {
        // transform.position returns a Vector3 copy, so the axis is changed on the copy and the
        // whole vector is written back; the Y, Z, rotation and scale setters work the same way.
        Vector3 position = transform.position;
        position.x = value;
        transform.SetPosition(position);
    }
    
    public static void SetPositionY(this Transform transform, float value)
    {
        Vector3 position = transform.position;
        position.y = value;
        transform.SetPosition(position);
    }
    
    public static void SetPositionZ(this Transform transform, float value)
    {
        Vector3 position = transform.position;
        position.z = value;
        transform.SetPosition(position);
    }
    
    public static void SetEulerAnglesRotation(this Transform transform, Vector3 rotation)
    {
        Quaternion quaternion = transform.rotation;
        // Setting eulerAngles replaces the whole quaternion, so the result depends only on
        // rotation, applied in world space.
        quaternion.eulerAngles = rotation;
        transform.rotation = quaternion;
    }
    
    public static void SetRotationX(this Transform transform, float value)
    {
        // The two untouched axes come from Unity's Euler reconstruction of the current world
        // rotation, not from values set earlier.
        Vector3 euler = transform.rotation.eulerAngles;
        euler.x = value;
        transform.SetEulerAnglesRotation(euler);
    }
    
    public static void SetRotationY(this Transform transform, float value)
    {
        Vector3 euler = transform.rotation.eulerAngles;
        euler.y = value;
        transform.SetEulerAnglesRotation(euler);
    }
    
    public static void SetRotationZ(this Transform transform, float value)
    {
        Vector3 euler = transform.rotation.eulerAngles;
        euler.z = value;
        transform.SetEulerAnglesRotation(euler);
    }
    
    public static void SetLocalScale(this Transform transform, Vector3 scale)
    {
        transform.localScale = scale;
    }
    
    public static void SetLocalScaleX(this Transform transform, float value)
    {
        Vector3 scale = transform.localScale;
        scale.x = value;
        transform.SetLocalScale(scale);
    }
    
    public static void SetLocalScaleY(this Transform transform, float value)
    {
        Vector3 scale = transform.localScale;
        scale.y = value;
        transform.SetLocalScale(scale);
    }
    
    public static void SetLocalScaleZ(this Transform transform, float value)
    {
        Vector3 scale = transform.localScale;
        scale.z = value;
        transform.SetLocalScale(scale);
    }
    
    
    /// <summary>
    /// Counts direct children in sibling order until one matches and returns -1 when child is not a
    /// direct child, such as a grandchild.
    /// </summary>
    public static int GetChildIndex(this Transform transform, Transform child)
    {
        int i = 0;
        foreach(Transform t in transform)
        {
            if(child == t)
            {
                return i;
            }
            ++i;
        }
        return -1;
    }
    
    public static int GetChildIndex (this Transform transform)
    {
        if(transform.parent)
        {
            return transform.parent.GetChildIndex(transform);
        }
        return -1;
    }
    
    public static void SetChildIndex(this Transform transform, Transform child, int newIndex)
    {
        int i = 0;
        List<Transform> beforeList = new List<Transform>();
        
        // Move all children after child
        foreach(Transform t in transform)
        {
            // i counts positions as they will be once the child has moved, and siblings from
            // newIndex on are collected in order: with children A, B, C, D, child B and newIndex
            // 2, A and C take 0 and 1, B is skipped, and only D (2) is collected.
            if(i >= newIndex && t != child)
            {
                beforeList.Add(t);
            }
            if(t != child) ++i; // the indexes the others take once the child has moved
        }
        
        // The child is re-parented to this same transform first, then each collected sibling in
        // its current order.
        child.SetParent(transform, true);
        
        foreach(Transform t in beforeList)
        {
            t.SetParent(transform, true);
        }
    }
    
    public static void SetChildIndex(this Transform transform, int newIndex)
    {
        if(transform.parent)
        {
            // A root transform has no parent, so nothing happens.
            transform.parent.SetChildIndex(transform, newIndex);
        }
    }
    
    
    /// <summary>
    /// Fills a list right away, not lazily, and returns it: each direct child adds its first
    /// component of type T, if it has one. With recursive true the search goes depth-first, a child
    /// before its own children, and the transform itself is never checked.
    /// </summary>
    public static IEnumerable<T> FindChildrenOfType<T> (this Transform transform, bool recursive = false) where T : Component
    {
        List<T> found = new List<T>();
        transform.FindChildrenOfType<T>(recursive, found);
        return found;
    }
    
    private static void FindChildrenOfType<T> (this Transform transform, bool recursive, List<T> found) where T : Component
    {
        foreach(Transform child in transform)
        {
            T result = child.GetComponent<T>();
            if(result)
            {
                found.Add(result);
            }
            if(recursive)
            {
                FindChildrenOfType<T>(child, recursive, found);
            }
        }
    }
}
