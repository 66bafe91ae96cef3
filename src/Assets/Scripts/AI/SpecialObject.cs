/*
 * Marker component tagging its GameObject as either a tree or an animal.
 */
using UnityEngine;

public class SpecialObject : MonoBehaviour 
{
    public enum Type
    {
        Tree,
        Animal
    }

    public Type type;
}
