/*
 * Picks one random instance for each name in randomisedObjectNames from the child MissingItem
 * components and destroys the other instances with that name. It then replaces itemArray with the
 * picks in name-list order, so unlisted children are dropped from it. If the name list yields no
 * picks, the full child array is kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissingItems : MonoBehaviour {
	
	public string[] randomisedObjectNames;
	
	public MissingItem[] itemArray;

	// Use this for initialization
	void Awake () {
		
		itemArray = GetComponentsInChildren<MissingItem>();
		
		List<MissingItem> items = new List<MissingItem>();
		
		for (int i=0; i<randomisedObjectNames.Length; i++) {
			
			List<MissingItem> matchingItems = new List<MissingItem>();
			
			for (int j=0; j<itemArray.Length; j++) {
			  	if (itemArray[j].name.CompareTo(randomisedObjectNames[i]) == 0) {
					matchingItems.Add(itemArray[j]);
				}
			}
			
			// The integer Range excludes its maximum, so the index falls in 0 to Count-1.
			int randomIndex = Random.Range(0, matchingItems.Count);
			items.Add(matchingItems[randomIndex]);	
			
			for (int j=0; j<matchingItems.Count; j++) {
				if (j != randomIndex) {
					Destroy(matchingItems[j].gameObject);
				}
			}
			
		}
		
		if (items.Count > 0) {
			itemArray = new MissingItem[items.Count];
			for (int i=0; i<items.Count; i++) {
				itemArray[i] = items[i];
			}
		}
	
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
