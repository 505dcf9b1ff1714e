/*
 * Stores a SLOTNUMBER value on a slot object in a public field.
 */
using UnityEngine;
using Holoville.HOTween;

public class ReadyToBattleSlot : MonoBehaviour 
{
	public SLOTNUMBER slotnumber;
}
