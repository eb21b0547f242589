using UnityEngine;

//Attach this script as a parent to a gameObject which can have child gameObjects.
//The destroy the parent gameObject when all the children are gone.

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
	void Update()
	{
		// Checked every frame, so an object with no children is destroyed on its first Update.
		if (transform.childCount == 0) Destroy(gameObject);
		
	}
}
