using UnityEngine;

// A factory beside a depot: half of that depot's wagons are of its type.
public class Production : MonoBehaviour
{
	public VagonType vagonType;
}
