/*
 * Scrolls the main texture of this object's material over time: sideways when the object's name
 * contains 1, and vertically in the negative direction when it contains 2.
 */
using UnityEngine;

public class MenuTextureRotation : MonoBehaviour
{
	public Renderer 	rend;
	public float 		scrollSpeed = 0.5f;

	void Start () 
	{
		rend = GetComponent<Renderer>();

	}
	
	void Update ()
	{
		float offset = Time.time * scrollSpeed;

		// The two checks are independent, so a name that contains both digits scrolls on both
		// axes.
		if(gameObject.name.Contains("1"))
		{
			rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
		}
		if(gameObject.name.Contains("2"))
		{
			rend.material.SetTextureOffset("_MainTex", new Vector2(0f, -offset));
		}
	}
}
