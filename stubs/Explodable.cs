// Stand-in for the Explodable 2D destruction add-on: fragmentInEditor() makes the pieces (named "piece N",
// each a quarter of the object with its own body), explode() swaps the object for them.
using System.Collections.Generic;
using UnityEngine;

public class Explodable : MonoBehaviour
{
	public List<GameObject> fragments = new List<GameObject>();

	public void fragmentInEditor()
	{
		if (fragments.Count > 0) return;
		var box = GetComponent<BoxCollider2D>();
		Vector2 size = box != null ? box.size : Vector2.one;
		Vector3 scale = transform.lossyScale;
		for (int i = 0; i < 4; i++)
		{
			var piece = new GameObject(name + " piece " + i) { layer = gameObject.layer };
			piece.SetActive(false);
			piece.transform.position = transform.position + new Vector3((i % 2 - 0.5f) * size.x * scale.x / 2, (i / 2 - 0.5f) * size.y * scale.y / 2, 0);
			piece.AddComponent<Rigidbody2D>();
			piece.AddComponent<BoxCollider2D>().size = new Vector2(size.x * scale.x / 2, size.y * scale.y / 2);
			piece.transform.SetParent(transform.parent, true);
			fragments.Add(piece);
		}
	}

	public void explode()
	{
		foreach (var piece in fragments) if (piece != null) piece.SetActive(true);
		Destroy(gameObject);
	}
}
