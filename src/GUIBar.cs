/*
 * Shows a share of the segment sprites: the amount is clamped to 0–1 and the first ceil(segments ×
 * amount) stay active, e.g. 0.5 of 7 shows 4.
 */
using UnityEngine;

public class GUIBar : MonoBehaviour
{
	public tk2dSprite[] segments;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	void Update()
	{
		
	}
	
	public void SetBarValue(float amount)	
	{
		amount = Mathf.Clamp(amount, 0.0f, 1.0f);
	
		// Rounding up means any amount above zero shows at least one segment.
		int segmentsToShow = (int)Mathf.Ceil(segments.Length * amount);
		
		for(int i=0; i<segments.Length; i++)
		{
			if(i < segmentsToShow)
			{
				segments[i].gameObject.SetActive(true);
			}
			else
			{
				segments[i].gameObject.SetActive(false);
			}
		}
	}
}
