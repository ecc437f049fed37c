/*
 * Component holding an inspector-assigned array of Elka components; it has no behavior of its own.
 */
using UnityEngine;

public class ChristmasWorld : MonoBehaviour
{
	public Elka[] elkas;
}
