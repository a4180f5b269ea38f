/*
 * Holds an attribute number and a bubble count as two public fields, with no behaviour.
 */
using UnityEngine;

public class ComboResult {
	public int mAttribute;
	public int mBubbleCount;
}
