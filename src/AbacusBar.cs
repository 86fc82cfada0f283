/*
 * Shows a share of the bead sprites: the amount is clamped to 0–1 and the first ceil(beads ×
 * amount) beads stay active, e.g. 0.3 of 5 beads shows 2.
 */
using UnityEngine;

public class AbacusBar : MonoBehaviour
{
	public tk2dSprite[] beads;
	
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
	
		int beadsToShow = (int)Mathf.Ceil(beads.Length * amount);
		
		for(int i=0; i<beads.Length; i++)
		{
			if(i < beadsToShow)
			{
				beads[i].gameObject.SetActive(true);
			}
			else
			{
				beads[i].gameObject.SetActive(false);
			}
		}
	}
}
