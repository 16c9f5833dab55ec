/*
 * A component holding one tunable spacing value, default 150.
 */
using UnityEngine;

public class GridRow : MonoBehaviour
{
	public float spacing = 150;
	
	public GridRow() {
	}
}
