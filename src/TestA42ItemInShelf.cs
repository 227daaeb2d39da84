/*
 * Only stores a public integer Number for one shelf item.
 */
using UnityEngine;

public class TestA42ItemInShelf : MonoBehaviour
{
	public int Number;
}
