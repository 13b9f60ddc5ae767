/*
 * Holds item objects and their Item scripts in two inspector-set arrays.
 */
using UnityEngine;

public class Itempool : MonoBehaviour
{
	public GameObject[] allItemObjects;
	public Item[] allItemScripts;
}
