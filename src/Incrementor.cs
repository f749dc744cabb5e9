/*
 * Numbers each label by start order, using a counter shared across instances.
 */
using UnityEngine;
using UnityEngine.UI;

public class Incrementor : MonoBehaviour
{
	[SerializeField]
	private Text _text;

	private static int Counter = 0;

	void Start ()
	{
		Counter++;
		_text.text = Counter.ToString();
	}

}
